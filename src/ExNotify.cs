/*
 * Provides one publish/subscribe hub for the whole game, keyed by CLIENT_NOTIFI_ID. A listener
 * registers a callback together with an observer object, and that observer is later the handle for
 * removing it. A sender calls SendNotification, which wraps the payload in one NotifyArgs and
 * calls each callback registered for that ID, in registration order and synchronously on the
 * sender's thread.
 */
using System.Collections.Generic;

public class ExNotify : Singleton<ExNotify>
{
    public delegate void NotificationEventHandler(NotifyArgs notification);

    /// <summary>
    /// Each ID maps to its listeners in registration order. The entry is created on the first
    /// registration and is removed only by UnRegisterNotify with a null observer.
    /// </summary>
    private Dictionary<CLIENT_NOTIFI_ID, List<NotifyContext>> mClientNotifyDict = new Dictionary<CLIENT_NOTIFI_ID, List<NotifyContext>>();

    /// <summary>
    /// 注册侦听事件
    /// </summary>
    /// <param name="observer">The observer.</param>
    /// <param name="notifyID">The notify ID.</param>
    /// <param name="callback">The callback.</param>
    public void RegisterNotify(CLIENT_NOTIFI_ID notifyID, NotificationEventHandler callback, object observer)
    {
        List<NotifyContext> notiContextList;
        if (!mClientNotifyDict.TryGetValue(notifyID, out notiContextList))
        {
            notiContextList = new List<NotifyContext>();
            mClientNotifyDict[notifyID] = notiContextList;
        }
        else
        {
            // Delegate equality compares target and method, so registering the same method of the
            // same object again is ignored, even when it comes as a new delegate instance.
            var existList = notiContextList.FindAll(p => p.Callback == callback && p.Observer == observer);
            if (existList.Count > 0)
            {
                return;
            }
        }
        notiContextList.Add(new NotifyContext(callback, observer));
    }


    /// <summary>
    /// 注销侦听事件
    /// </summary>
    /// <param name="observer">The observer.</param>
    /// <param name="notifyID">The notify ID.</param>
    public void UnRegisterNotify(CLIENT_NOTIFI_ID notifyID, object observer)
    {
        List<NotifyContext> notifyList;
        if (!mClientNotifyDict.TryGetValue(notifyID, out notifyList))
        {
            return;
        }

        // A null observer drops every listener for this ID at once.
        if (observer == null)
        {
            mClientNotifyDict.Remove(notifyID);
            return;
        }

        notifyList.RemoveAll(p => p.Observer == observer);
    }


    /// <summary>
    /// Sends the notify
    /// </summary>
    /// <param name="notifyID">The notify ID.</param>
    public void SendNotification(CLIENT_NOTIFI_ID notifyID)
    {
        // The lone NotifyArgs binds to the object overload, so listeners receive Args holding an
        // empty NotifyArgs rather than null.
        SendNotification(notifyID, new NotifyArgs());
    }

    /// <summary>
    /// Sends the notify
    /// </summary>
    /// <param name="notifyID">The notify ID.</param>
    /// <param name="args">The args.</param>
    public void SendNotification(CLIENT_NOTIFI_ID notifyID, params object[] args)
    {
        // The cast sends the call to the object overload, so Args arrives as the whole object[]. A
        // single argument binds to the object overload directly and arrives unwrapped:
        // SendNotification(id, 5) gives Args == 5, while SendNotification(id, 5, 6) gives an
        // object[] of two.
        SendNotification(notifyID, (object)args);
    }

    /// <summary>
    /// Sends the notify
    /// </summary>
    /// <param name="notifyID">The notify ID.</param>
    /// <param name="arg">The arg.</param>
    public void SendNotification(CLIENT_NOTIFI_ID notifyID, object arg)
    {
        List<NotifyContext> list;
        if (mClientNotifyDict.TryGetValue(notifyID, out list))
        {
            // One NotifyArgs is shared by all listeners of this send, so a change one listener
            // makes to it is seen by the listeners after it.
            NotifyArgs e = new NotifyArgs();
            e.NotifyID = notifyID;
            e.Args = arg;
            // A copy is walked, so a listener that unregisters during this send makes the loop
            // skip no other listener.
            foreach (NotifyContext context in list.ToArray())
            {
                context.Callback(e);
            }
        }
    }

 
}

public class NotifyArgs
{
    public CLIENT_NOTIFI_ID NotifyID; 
    public object Args;

}


internal class NotifyContext
{
    public object Observer;
    public ExNotify.NotificationEventHandler Callback;
    public NotifyContext(ExNotify.NotificationEventHandler callback, object observer)
    {
        this.Callback = callback;
        this.Observer = observer;
    }
}
