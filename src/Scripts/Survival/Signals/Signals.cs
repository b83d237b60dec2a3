/*
 * Each signal lists its Fire arguments first and its own type last, so TutorialDone fires with
 * nothing and AddItem with a string and an int; EventMessageType marks an EventMessage as start or
 * finish.
 */
using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    public class TestAdvSwitch : Signal<bool, TestAdvSwitch> { }

    public class TutorialDone : Signal<TutorialDone> { }

    public class TutorialStepDone : Signal<string, TutorialStepDone> { }

    public class BuildComplete : Signal<string, BuildComplete> { }

    public class AddItem : Signal<string, int, AddItem> { }

    public class PlayerLookAt : Signal<Vector3, float, PlayerLookAt> { }

    public class LockInput : Signal<float, LockInput> { }

    public class EventMessage : Signal<string, EventMessageType, EventMessage> { }

    public enum EventMessageType
    {
        Start,
        Finish
    }
}
