public partial class MusicalTime
{
    public int Bars { get; set; }
    public int Beats { get; set; }
    public float QuarterBeats { get; set; }
 
    public static int BeatsPerBar { get { return 4; } }
    public static int QuarterbeatsPerBeat { get { return 4; } }

	// utility function
	public static float getBeatsTime( float p_beats ) { return ( GetBars( p_beats ) * BeatsPerBar + GetBeats( p_beats ) + GetQBeats( p_beats ) / QuarterbeatsPerBeat ); }
    
    // constructors
    public MusicalTime(int p_bar, int p_beat, float p_qbeat)
    {
        Bars = p_bar;
        Beats = p_beat;
        QuarterBeats = p_qbeat;
    }
 
    public MusicalTime(float p_beats)
    {
        Bars = GetBars(p_beats);
        Beats = GetBeats(p_beats);
        QuarterBeats = GetQBeats(p_beats);
    }
 
    public override string ToString()
    {
        return (Bars + " bars, " + Beats + " beats, " + QuarterBeats + " quarterbeats");
    }
 
    // input is beats, output is bars
    public static int GetBars(float p_beats)
    {
        // Truncates toward zero. Example: 9.5 / 4 = 2.375 gives 2.
        return (int)(p_beats / BeatsPerBar);
    }
 
    // input is beats, output is beats
    public static int GetBeats(float p_beats)
    {
        // Beat within the bar. Example: 9.5 % 4 = 1.5 gives 1.
        return (int)(p_beats % BeatsPerBar);
    }
 
    // input is beats, output is quarterbeats
    public static float GetQBeats(float p_beats)
    {
        // The fractional beat times 4. Example: 9.5 gives 0.5 * 4 = 2. Negative input yields
        // negative results.
        return (p_beats % 1) * QuarterbeatsPerBeat;
    }
 
    // input is beats, output is second
    public static float ToSeconds(float p_beats, float p_bpm)
    {
        // Example: 8 beats at 120 bpm gives 8 / 2 = 4 seconds. A bpm of 0 gives float infinity,
        // not an exception.
        return p_beats / (p_bpm / 60);
    }
 
    // input is beats, output is split string, ex : 1 2 1 for 1 bar, 2 beats, 1 quarterbeat
    public static string ToSplitString(float p_beats)
    {
        return (GetBars(p_beats) + " " + GetBeats(p_beats) + " " + (int)GetQBeats(p_beats));
    }
}
