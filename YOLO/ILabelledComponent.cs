namespace YOLO
{
    /// <summary>
    /// Provides a label for entities/behaviours.
    /// </summary>
    public interface ILabelledComponent
	{
		/// <summary>
		/// Read-only text label for an entity or behaviour.
		/// </summary>
		string Label { get; }
	}
}
