/*
 * A separate type so the panel can map it to its own prefab.
 */
using UnityEngine;

namespace Notification {

    public class NotificationNonUnion : NotificationUnion {

    }

}
