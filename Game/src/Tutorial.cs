/*
 * Guides the first tutorial song by watching MidiPlayer, TempoUtility and ScoreSystem each frame.
 * Each frame, Update takes the first matching branch of an else-if chain, and boolean flags move
 * the tutorial through its phases: a blinking hint before the first note, a pause and new message
 * when the first note group holds several notes, and a closing message after enough notes. Touch
 * input is disabled at start and re-enabled only when the tempo scale reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

class Tutorial : MonoBehaviour
{
    public Text message;
    public Animation backHoleBlink;
    public Animation InstructionScale;

    private FadeAnim fadeAnim;
    private bool ShowMultiple = false;
    private bool turnOff = false;
    private bool startHoleBlink = false;
    private bool pause = false;
    private float timer  = 0;
    private bool startTouch = false;
    void Start()
    {
        fadeAnim = message.gameObject.GetComponent<FadeAnim>();
        message.text = string.Empty;
        // Alpha is set to 0 before the fade-in, so the first message fades in from invisible.
        message.color = new Color(message.color.r, message.color.g, message.color.b, 0);
        message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.TapNoteOnLine));
        fadeAnim.StartFadeIn();
        MonoBehaviourInstance<MidiPlayer>.Instance.AllowTouch = false;
        InstructionScale.Play();
    }
    void Update()
    {
      
        if (MonoBehaviourInstance<MidiPlayer>.Instance.FirstNotePlayerGroup != null)
        {
            // While the pause flag is set, no other branch runs. After more than 4 seconds it
            // clears the flag and calls Pause again.
            if (pause)
            {
                timer += Time.deltaTime;
                Debug.Log(timer);
                if (timer > 4)
                {
                    pause = false;
                    MonoBehaviourInstance<MidiPlayer>.Instance.Pause();
                }
            }
            else if (MonoBehaviourInstance<TempoUtility>.Instance.Scale == 0 && !startHoleBlink && ScoreSystem.TotalPlayableNotesCount == 0 && !ShowMultiple)
            {
                backHoleBlink.wrapMode = WrapMode.Loop;
                backHoleBlink.Play();                
                startHoleBlink = true;
                MonoBehaviourInstance<MidiPlayer>.Instance.AllowTouch = true;
            }
            else if (startHoleBlink && ScoreSystem.TotalPlayableNotesCount >= 1 && !ShowMultiple)
            {
                backHoleBlink.wrapMode = WrapMode.Once;
                startHoleBlink = false;
            }
            else if (MonoBehaviourInstance<TempoUtility>.Instance.Scale == 0 && ShowMultiple && !startTouch)
            {
                MonoBehaviourInstance<MidiPlayer>.Instance.AllowTouch = true;
                startTouch = true;
            }
            else if (MonoBehaviourInstance<MidiPlayer>.Instance.FirstNotePlayerGroup.GetPlayableNoteCount() > 1 && !ShowMultiple)
            {
                ShowMultiple = true;
                turnOff = false;
                MonoBehaviourInstance<MidiPlayer>.Instance.SetStartSlowDown();
                MonoBehaviourInstance<MidiPlayer>.Instance.Pause();
                MonoBehaviourInstance<MidiPlayer>.Instance.AllowTouch = false;
                message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.TapMultipleNotes));
                message.fontSize = message.fontSize - 10;    
                pause = true;
                InstructionScale.enabled = true;
                InstructionScale.Play();                
                fadeAnim.StartFadeIn();
            }
            else if (((ScoreSystem.TotalPlayableNotesCount > 10 && fadeAnim.IsFinished && !turnOff && !ShowMultiple) ||
                     (ScoreSystem.TotalPlayableNotesCount > 49 && fadeAnim.IsFinished && !turnOff && ShowMultiple)))
            {
                turnOff = true;
                MonoBehaviourInstance<MidiPlayer>.Instance.SetStartSlowDown();
                message.color = new Color(message.color.r, message.color.g, message.color.b, 1);
                message.text = NBidi.NBidi.LogicalToVisual(Language.GetSentence(Sentence.KeepUpDoing));
                fadeAnim.StartFadeOut();
            }
        }
    }
}
