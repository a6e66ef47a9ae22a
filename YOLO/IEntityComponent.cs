/*
 * Declares spawn and unspawn hooks for parts that make up an entity.
 */
namespace YOLO
{
    public interface IEntityComponent
    {
        void AfterSpawn();
        void BeforeUnspawn();
    }
}
