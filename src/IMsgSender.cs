namespace CoffeeBean
{
    /// <summary>
    /// Marks a class that dispatches messages through CMsgDispatcher.
    /// </summary>
    public interface IMsgSender
    {
    }
}
