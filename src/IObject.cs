/// <summary>
/// An object that the level editor places: it is switched between edit and play mode, flipped,
/// selected and unselected, and told when play is paused and resumed.
/// </summary>
public interface IObject
{
    void SwitchToEditMode();
    void SwitchToPlayMode();
    void FlipObject();
    void OnSelect();
    void OnUnSelect();
    void OnPause();
    void OnResume();
}
