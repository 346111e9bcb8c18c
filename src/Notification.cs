/*
 * Observer message made of a sender, a name and optional data. The two-argument form leaves data
 * null, so CameraMove's handlers need the three-argument form.
 */
using UnityEngine;

public class Notification {
    public Component sender;
    public string name;
    public object data;

    public Notification(Component aSender, string aName) {
        sender = aSender;
        name = aName;
        data = null;
    }

    public Notification(Component aSender, string aName, object aData) {
        sender = aSender;
        name = aName;
        data = aData;
    }
}
