/*
 * Declares the hooks an entity gets after spawning and before unspawning.
 */
namespace YOLO
{
    public interface IEntity
    {
        void AfterSpawn();
        void BeforeUnspawn();
    }
}
