/*
 * Declares a single action applied to one entity, as EntityManager.Execute uses it.
 */
namespace YOLO
{
    public interface IEntityCommand<T>
    {
        void Execute(T entity);
    }
}
