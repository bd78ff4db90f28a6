/*
 * A static publish/subscribe bus keyed by strings: callbacks register under an event name, and
 * SetEvent calls every callback with a matching name in subscription order. Entries are EventObj
 * pairs kept in one shared static list that is created lazily. Unsubscribe builds a new list
 * instead of editing the current one.
 */
using System.Collections.Generic;

internal class EventObj
{
    public string name;
    public EventManager.dfnObj cbfn;

    public EventObj(string name, EventManager.dfnObj cbfn)
    {
        this.name = name;
        this.cbfn = cbfn;
    }
}

public class EventManager
{
    public delegate void dfnObj(object arg);

    /// <summary>
    /// Null until the first Subscribe or Clear, and while it is null SetEvent and Unsubscribe
    /// return without doing anything.
    /// </summary>
    private static List<EventObj> subscribers;

    /// <summary>
    /// Sends a message
    /// </summary>
    /// <param name="name">Message Name</param>
    /// <param name="arg">Message Arguments</param>
    public static void SetEvent(string name, object arg)
    {
        if (subscribers == null) return;

        // Callbacks may subscribe or unsubscribe during this loop because both swap in a new list
        // and leave the enumerated one untouched. Such changes apply from the next SetEvent.
        foreach (EventObj ev in subscribers)
        {
            if (ev.name == name && ev.cbfn != null)
            {
                ev.cbfn(arg);
            }
        }
    }

    /// <summary>
    /// Subscribe to a specified event
    /// </summary>
    /// <param name="name">Event Name</param>
    /// <param name="cbfn">Callback Function</param>
    public static void Subscribe(string name, dfnObj cbfn)
    {
        // Removing an identical name and callback pair first means a repeated Subscribe still
        // fires the callback only once per event.
        Unsubscribe(name, cbfn);

        if (subscribers == null)
        {
            subscribers = new List<EventObj>();
        }

        subscribers.Add(new EventObj(name, cbfn));
    }

    /// <summary>
    /// Removes all listeners from the listeners field
    /// </summary>
    public static void Clear()
    {
        if (subscribers == null)
        {
            subscribers = new List<EventObj>();
        }
        subscribers.Clear();
    }

    /// <summary>
    /// Unubscribes a function to a specified event
    /// </summary>
    /// <param name="name"></param>
    /// <param name="cbfn"></param>
    public static void Unsubscribe(string name, dfnObj cbfn)
    {
        if (subscribers == null) return;

        List<EventObj> tmp = new List<EventObj>();

        foreach (EventObj e in subscribers)
        {
            // Delegate equality matches the same method on the same target, so a different
            // instance's method is kept.
            if (e.name == name && e.cbfn == cbfn)
            {
                continue;
            }
            else
            {
                tmp.Add(e);
            }
        }

        subscribers = tmp;
    }
}
