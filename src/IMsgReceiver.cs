namespace CoffeeBean
{
    /// <summary>
    /// Marks a class that listens to messages through CMsgDispatcher.
    /// </summary>
    public interface IMsgReceiver
    {
    }
}
