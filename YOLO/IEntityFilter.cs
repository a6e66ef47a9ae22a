/*
 * Declares a yes or no test applied to a single entity.
 */
namespace YOLO
{
    public interface IEntityFilter<T>
    {
        bool Filter(T entity);
    }
}
