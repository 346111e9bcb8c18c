/*
 * Passes named notifications from any component to the components registered for that name. The
 * observer's GameObject gets a message of the same name, carrying the Notification; a method that
 * takes no argument is called without it. Destroyed observers are skipped and dropped, so a scene
 * reload leaves none behind.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (observer == null || string.IsNullOrEmpty(name)) return;

        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            list = new List<Component>();
            observers.Add(name, list);
        }

        // Drop destroyed observers here too, so names that are never posted do not keep them.
        list.RemoveAll(o => o == null);

        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(sender, name, null);
    }

    public void PostNotification(Component sender, string name, object data)
    {
        List<Component> list;
        if (name == null || !observers.TryGetValue(name, out list)) return;

        Notification notification = new Notification(sender, name, data);

        // A copy, since a handler may add or destroy observers.
        foreach (Component observer in list.ToArray())
        {
            if (observer == null)
            {
                list.Remove(observer);
                continue;
            }
            observer.SendMessage(name, notification);
        }
    }
}
