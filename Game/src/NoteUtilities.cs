using UnityEngine;

/// <summary>
/// Note utilities.
/// </summary>
static class NoteUtilities
{
    /// <summary>
    /// Returns the octave of this noteID.
    /// i.e 2C: octave 2.
    /// </summary>
    public static int GetOctaveIndex(int NoteID)
    {
        // Integer division; example with 12 names: id 26 is octave 2.
        return NoteID / Constants.NotesName.Length;
    }

    /// <summary>
    /// Get the index note itslef.
    /// i.e: 2C: index:0
    /// </summary>
    public static int GetNoteIndex(int NoteID)
    {
        // Remainder within the octave; example with 12 names: id 26 gives index 2.
        return NoteID - GetOctaveIndex(NoteID) * Constants.NotesName.Length;
    }

    /// <summary>
    /// Note name itself without octave reference.
    /// i.e: 2C: C.
    /// </summary>
    public static string GetName(int NoteID)
    {
        return Constants.NotesName[GetNoteIndex(NoteID)];
    }

    /// <summary>
    /// Returns the note name with additional octave reference.
    /// i.g: 2C: C3.
    /// </summary>
    public static string GetFullNoteName(int NoteID)
    {
        // Octave shown is two less than the stored octave index.
        return GetName(NoteID) + (GetOctaveIndex(NoteID) - 2);//Note name is from second octave but it does not because of the musical staff
    }
}
