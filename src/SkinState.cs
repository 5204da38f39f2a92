/// <summary>
/// A shop entry's state; each name is also the entry's animator state.
/// </summary>
public enum SkinState
{
    Locked,
    Unlocked,
    Selected,
}
