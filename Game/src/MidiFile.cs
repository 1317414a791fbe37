using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Reads a Standard MIDI File (format 0 or 1): the note-ons of all tracks in tick order, the
/// header division as pulses per quarter and the first tempo as beats per minute (120 if none).
/// </summary>
class MidiFile
{
    private List<MidiEvent> events = new List<MidiEvent>();
    private int beatsPerMinute = 120;
    private int pulsePerQuarter;

    public MidiFile(string path)
    {
        byte[] data = File.ReadAllBytes(path);
        int tracks = Read(data, 10, 2);
        pulsePerQuarter = Read(data, 12, 2);
        bool tempoFound = false;
        // Chunks follow the header: 4-byte id, 4-byte length, then the body.
        int pos = 8 + Read(data, 4, 4);
        for (int t = 0; t < tracks; t++)
        {
            int end = pos + 8 + Read(data, pos + 4, 4);
            int time = 0, status = 0;
            pos += 8;
            while (pos < end)
            {
                time += ReadVariable(data, ref pos);
                int b = data[pos];
                if (b == 0xFF)
                {
                    int type = data[pos + 1];
                    pos += 2;
                    int length = ReadVariable(data, ref pos);
                    if (type == 0x51 && !tempoFound)
                    {
                        beatsPerMinute = 60000000 / Read(data, pos, 3);
                        tempoFound = true;
                    }
                    pos += length;
                }
                else if (b == 0xF0 || b == 0xF7)
                {
                    pos++;
                    int length = ReadVariable(data, ref pos);
                    pos += length;
                }
                else
                {
                    // A data byte here repeats the last status (running status).
                    if (b >= 0x80)
                    {
                        status = b;
                        pos++;
                    }
                    int kind = status & 0xF0;
                    if (kind == 0x90 && data[pos + 1] > 0)
                        events.Add(new MidiEvent(data[pos], time));
                    pos += kind == 0xC0 || kind == 0xD0 ? 1 : 2;
                }
            }
            pos = end;
        }
        events = events.OrderBy(e => e.Time).ToList();
    }

    public List<MidiEvent> Events { get { return events; } }

    public int BeatsPerMinute { get { return beatsPerMinute; } }

    public int PulsePerQuarter { get { return pulsePerQuarter; } }

    private static int Read(byte[] data, int pos, int count)
    {
        int value = 0;
        for (int i = 0; i < count; i++)
            value = (value << 8) | data[pos + i];
        return value;
    }

    private static int ReadVariable(byte[] data, ref int pos)
    {
        int value = 0;
        byte b;
        do
        {
            b = data[pos++];
            value = (value << 7) | (b & 0x7F);
        } while (b >= 0x80);
        return value;
    }
}
