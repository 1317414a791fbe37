/*
 * One instrument choice in a single-select list. SetInfo stores the instrument and wires the
 * click. OnClick on an inactive button enlarges it by 15%, swaps in its "On" sprite, plays a note
 * and sets PlayTimeData.Instrument. It then deactivates the list's previously checked button and
 * marks this one as checked.
 */
using UnityEngine;
using UnityEngine.UI;

internal class InstrumentButtonContent : ButtonContent {

    Instrument instrumentID;
    bool active = false;

    /// <summary>
    /// Scale before enlarging, which Deactivate restores.
    /// </summary>
    Vector3 oldScale = Vector3.zero;
    public Instrument InstrumnetID {
        get{
            return instrumentID;
        }
    }

    public void SetInfo(Instrument insID , GameObject parent)
    {
        instrumentID = insID;

        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClick(parent.GetComponent<SingleSelectScrollList>());
        });
        SetTexture(false);
    }

    private void SetTexture(bool isOn)
    {
        Image img = gameObject.GetComponent<Image>();

        if (isOn)
        {
            // Sprites are looked up by the instrument's name, with an "On" suffix when selected.
            img.sprite = ResourcesManager.GetSprite( instrumentID.ToString() + "On");

            
        }
        else
        {
            img.sprite = ResourcesManager.GetSprite(instrumentID.ToString());
        }

    }

    public void OnClick(SingleSelectScrollList parent)
    {
        if (!active)
        {
            Activate();

            MonoBehaviourSingleton<SoundManager>.Instance.PlayInstrumnetSound(instrumentID, "B2");

            PlayTimeData.Instrument = instrumentID;
      
            // The list must already have a checked button carrying this component.
            parent.GetCheckedButton().GetComponent<InstrumentButtonContent>().Deactivate();
            
            parent.ChangeCheckedButton(this.gameObject);
        }
       
    }
    public void Activate()
    {
        if (!active)
        {
            active = true;
            oldScale = gameObject.transform.localScale;
            gameObject.transform.localScale *= 1.15f;
            SetTexture(true);

        }
    }
    public void Deactivate()
    {
        if (active)
        {
            active = false;
            gameObject.transform.localScale = oldScale;
            SetTexture(false);
        }
    }
}
