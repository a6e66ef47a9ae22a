/// <summary>
/// Declares a component that can be started and stopped with Play and Stop.
/// </summary>
public interface IPlayableComponent
{
    void Play(); 
    void Stop();
}
