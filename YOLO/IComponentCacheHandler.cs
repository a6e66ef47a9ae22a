/*
 * Declares lookups of a cached value by type, optionally with a hash code.
 */
namespace YOLO
{
	public interface IComponentCacheHandler
	{
		T Get<T>();
		T Get<T>(int hashCode);
		T TryGet<T>();
		T TryGet<T>(int hashCode);
	}
}
