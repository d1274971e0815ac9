/*
 * Builds the single aquarium notification that stands in for several grown-fish events at once:
 * the stacking delay and queue callback go to the base class, and this override turns a stack
 * count into one message with the aquarium icon and target.
 */
using System;
using UnityEngine;

public class AquariumNotificationStacker : NotificationStacker
{
    public AquariumNotificationStacker(float stackingDelay, Action<GameNotification> queueAction)
        : base(stackingDelay, queueAction) { }
        protected override GameNotification CreateStackedNotification(int stackCount)
    {
        // The icon object is created once here, when the stacked notification is built; the
        // CreateIcon lambda hands back that same object on every call.
        GameObject icon = ImageHelper.CreateImage("iconAquarium", ImageHelper.FailMode.useDefault);
        // The stack count is passed as the argument of the localized text, so three grown fish
        // give one message built from the value 3.
        LocalizedText message = new LocalizedText("txt_aquariumMultipleFishGrown", stackCount);
        return new GameNotification
        {
            Message = message,
            CreateIcon = () => icon.gameObject,
            Target = LocationNotificationTarget.aquarium
        };
    }
}
