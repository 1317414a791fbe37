/*
 * Each frame, compares the InputField's focus with the last seen value and tints the child
 * "background" Image with a highlight colour while focused and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInputField : MonoBehaviour
{
    Image focusedImage;
    InputField field;

    bool focused;

    void Start()
    {
        // Needs a child named "background" that has an Image; Find returns null otherwise, and
        // this line then throws.
        focusedImage = transform.Find("background").gameObject.GetComponent<Image>();
        field = gameObject.GetComponent<InputField>();
    }

    void Update()
    {
        // The colour is set only when focus changes, not every frame.
        if (focused != field.isFocused)
        {
            focused = field.isFocused;
            if (focused)
            {
                focusedImage.color = new Color(0.9647059f, 0.6666667f, 0.29411766f);
            }
            else
            {
                focusedImage.color = new Color(1, 1, 1);
            }
        }
    }
}
