namespace YOLO
{
    /// <summary>
    /// Marks a component that ComponentCache.AddCacheableComponents collects.
    /// </summary>
    public interface ICacheableComponent
    {
    }
}
