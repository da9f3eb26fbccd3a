/// <summary>
/// An effect prefab's controller: a hit, guard, switch or status effect that plays where it is
/// launched and goes back to its pool when its time is up or it is stopped.
/// </summary>
public class FXController_Simple : AFXController
{
}
