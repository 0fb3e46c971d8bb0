using MisaTix.Library;
using MisaTix.Library.Client.Events;
using MisaTix.Unity;
using UnityEngine;

public class EventLog : Singleton<EventLog>
{
    public Transform prefEventLogEntry;
    public EventLogScrollView eventLogView;
    public int entryPaddingX = 2;        // added pixels horizontally to the actual entry size
    private bool _isStarted = false;
    
    public static new EventLog Instance { get { return Singleton<EventLog>.mInstance; } set { Singleton<EventLog>.mInstance = value; } }

    private void Start()
    {
        _isStarted = true;
    }


    protected void OnEnable()
    {
        // Removing first keeps a repeated OnEnable from subscribing twice, which would log every
        // event twice.
        TibProxy.Instance.onGameEvent -= TibProxy_OnGameEvent;
        TibProxy.Instance.onGameEvent += TibProxy_OnGameEvent;
    }


    protected void OnDisable()
    {
        TibProxy.Instance.onGameEvent -= TibProxy_OnGameEvent;
    }



    private void TibProxy_OnGameEvent(object sender, GameEventArgs e)
    {
        if ( !_isStarted )     // We haven't started processing events yet, so discard everything
        {
            return;
        }

        int cellCount = eventLogView.data.Count;


        eventLogView.ResetPosition();

        if (e.State.MySettings == null || e.IsVisible(e.State.MySettings.EventLog))   //This could be null if we get an event before logging in
        {
            // The cell is as wide as the panel minus entryPaddingX on each side, e.g. a 300 px
            // panel with padding 2 gives 296.
            EventLogCellInfo cell = new EventLogCellInfo(prefEventLogEntry, e, Mathf.RoundToInt(eventLogView.panel.width - entryPaddingX * 2));
            eventLogView.AddCell(cell);
        }

    }
}
