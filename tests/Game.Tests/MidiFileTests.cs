/*
 * Builds small standard MIDI files at temporary paths and checks what MidiFile reads from them:
 * ticks per quarter, tempo, and each note-on with its absolute time. Write lays out the header
 * chunk and then one chunk per track. Each test hand-encodes its track bytes with delta times,
 * running status and meta events, then compares the parsed (note, time) pairs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class MidiFileTests
{
    static string Write(short format, short division, params byte[][] tracks)
    {
        var b = new List<byte>();
        // Format, track count and division are written big-endian, but only the low byte of the
        // format and of the track count is filled, so there must be fewer than 256 tracks.
        b.AddRange(new byte[] { 0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, (byte)format, 0, (byte)tracks.Length, (byte)(division >> 8), (byte)division });
        foreach (var t in tracks)
        {
            // A track's length fills only the low two bytes of its four-byte length field, so a
            // track body must stay under 65536 bytes.
            b.AddRange(new byte[] { 0x4D, 0x54, 0x72, 0x6B, 0, 0, (byte)(t.Length >> 8), (byte)t.Length });
            b.AddRange(t);
        }
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, b.ToArray());
        return path;
    }

    [Fact]
    public void Format0_TempoChordRunningStatus()
    {
        // Tempo 400000 us = 150 BPM, sysex, C-E chord (E by running status), note-off as
        // velocity 0, program change, G after a delta of 200 (two-byte length).
        var file = new MidiFile(Write(0, 480, new byte[] {
            0, 0xFF, 0x51, 3, 0x06, 0x1A, 0x80,
            0, 0xF0, 2, 0x7E, 0xF7,
            0, 0x90, 60, 100, 5, 64, 90,
            0x81, 0x48, 60, 0, 0, 0xC0, 1,
            0, 0x90, 67, 80,
            0, 0xFF, 0x2F, 0 }));
        Assert.Equal(480, file.PulsePerQuarter);
        Assert.Equal(150, file.BeatsPerMinute);
        // Absolute times add up as follows: E at 5, then the note-off and the program change after
        // 200 more, and G at 5 + 200 = 205. Neither the note-off nor the program change adds an
        // event.
        Assert.Equal(new[] { (60, 0), (64, 5), (67, 205) }, file.Events.Select(e => (e.NoteID, e.Time)));
    }

    [Fact]
    public void Format1_TracksMergedInTimeOrder_DefaultTempo()
    {
        var file = new MidiFile(Write(1, 96,
            new byte[] { 0, 0x90, 50, 1, 100, 0x80, 50, 0, 0, 0x90, 52, 1, 0, 0xFF, 0x2F, 0 },
            new byte[] { 50, 0x91, 70, 1, 100, 71, 1, 0, 0xFF, 0x2F, 0 }));
        Assert.Equal(96, file.PulsePerQuarter);
        Assert.Equal(120, file.BeatsPerMinute);
        // Track two's 70 and 71 fall at 50 and 150, and track one's 52 falls at 100 after its
        // note-off. With no tempo event the tempo stays at 120 BPM, and 0x80 note-offs are not
        // listed.
        Assert.Equal(new[] { (50, 0), (70, 50), (52, 100), (71, 150) }, file.Events.Select(e => (e.NoteID, e.Time)));
    }
}
