namespace GameSparks.Platforms
{
    /// <summary>
    /// Extends the GameSparks timer interface with an Update method that takes a tick count.
    /// </summary>
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
