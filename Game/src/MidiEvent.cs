/// <summary>
/// A note-on of a MIDI file: the key number and its absolute time in ticks.
/// </summary>
class MidiEvent
{
    public int NoteID { get; private set; }
    public int Time { get; private set; }

    public MidiEvent(int noteID, int time)
    {
        NoteID = noteID;
        Time = time;
    }
}
