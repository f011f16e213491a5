namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Event handler in case of value changed for UI fields.
    /// </summary>
    /// <param name="source">Parent object that raised the event to propagate the value to the model</param>
    public delegate void MyEventHandler(object source);
}
