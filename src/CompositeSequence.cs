/*
 * Plays a list of sub-sequences one after another. GoNext starts each one and subscribes itself to
 * that sub-sequence's end event, so finishing one starts the next. When the index leaves the list,
 * one pass is taken from the loop budget, and the walk either restarts from the front (LOOP) or
 * reverses direction (PING_PONG). A budget of -1 repeats without end. Once the budget is spent,
 * the composite fires its own end event, while Stop, Pause and Resume act on the sub-sequence at
 * the current index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositeSequence: Sequence
{
    public enum REPEAT_TYPE
    {
        LOOP = 0,
        PING_PONG = 1,
    }

    /// <summary>
    /// Value of _nb_loops, copied from BaseNbLoops, that makes GoNext repeat without ever counting
    /// down.
    /// </summary>
    protected const int _infinity = -1;
    private int _current_index;
    private int _current_progress;
    protected int _nb_loops;
    [ReflectionGUIField]
    public int BaseNbLoops;
    [ReflectionGUIField]
    public REPEAT_TYPE RepeatType;
    [ReflectionGUIField]
    public List<Sequence> SubSequences;

    Sequence _current_sequence
    {
        get
        {
            return SubSequences[_current_index];
        }
    }
        
    protected override void OnEnable()
    {
        base.OnEnable();
        if (SubSequences == null)
        {
            Initialize();
        }
    }

    protected virtual void Initialize()
    {
        SubSequences = new List<Sequence>();
        BaseNbLoops = 1;
        RepeatType = REPEAT_TYPE.LOOP;
    }

    protected void Initialize(List<Sequence> p_sequences, int p_nb_loops, REPEAT_TYPE p_repeat_type)
    {
        SubSequences = p_sequences;
        BaseNbLoops = p_nb_loops;
        RepeatType = p_repeat_type;
    }

    public override void Start()
    {
        _current_progress = 1;
        // Starts one step before index 0, so the first GoNext lands on 0.
        _current_index = 0 - _current_progress;
        // BaseNbLoops counts passes after the first: with 1 and three sub-sequences, LOOP plays
        // 0,1,2,0,1,2 and then ends.
        _nb_loops = BaseNbLoops;
        GoNext();
    }

    public override void Stop()
    {
        if (_current_index >= 0 && _current_index < SubSequences.Count)
            _current_sequence.Stop();
        ClearEndEvents();
    }

    public override void Pause()
    {
        if (_current_index >= 0 && _current_index < SubSequences.Count)
            _current_sequence.Pause();
    }

    public override void Resume()
    {
        if (_current_index >= 0 && _current_index < SubSequences.Count)
            _current_sequence.Resume();
    }

    public override string ToString()
    {
        return GetType() + " of " + SubSequences.Count + " sequences looping " + BaseNbLoops + " times in " + RepeatType + " " +GetHashCode();
    }

    private void GoNext()
    {
        _current_index += _current_progress;
        if (_current_index >= 0 && _current_index < SubSequences.Count)
        {
            _current_sequence.SubscribeEnd(GoNext);
            _current_sequence.Start();
        }
        else if (_nb_loops > 0 || _nb_loops == _infinity)
        {
            if (_nb_loops != _infinity)
                _nb_loops--;
            switch (RepeatType)
            {
                case REPEAT_TYPE.LOOP:
                    // fait une boucle
                    _current_index = 0 - _current_progress;
                    break;
                case REPEAT_TYPE.PING_PONG:
                    // repart dans l'autre sens
                    _current_progress = -_current_progress;
                    break;
            }
            GoNext();
        }
        else
        {
            FireEndEvent();
        }
    }
}
