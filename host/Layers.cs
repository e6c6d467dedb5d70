// The project's 2D physics layers and which of them meet (Unity keeps this in the project settings).
using UnityStandIn;

namespace Host
{
    public static class Layers
    {
        public const int Default = 0, Player = 8, Monster = 9, PlayerBullet = 10, Coin = 11, CoinCatcher = 12, Hero = 13,
            PowerUp = 14, MonsterBullet = 15, Shield = 16;

        static readonly (int, int)[] meet =
        {
            (Player, Monster), (Player, Coin), (Player, PowerUp), (Player, MonsterBullet),
            (Monster, Monster), (Monster, PlayerBullet), (Monster, Hero), (Monster, Shield), (Coin, CoinCatcher),
        };

        /// <summary>Every pair of the layers above that is not in the list is ignored.</summary>
        public static void Apply()
        {
            var all = new[] { Default, Player, Monster, PlayerBullet, Coin, CoinCatcher, Hero, PowerUp, MonsterBullet, Shield };
            Physics2DWorld.IgnoredLayerPairs.Clear();
            foreach (int a in all)
                foreach (int b in all)
                    if (System.Array.IndexOf(meet, (a, b)) < 0 && System.Array.IndexOf(meet, (b, a)) < 0)
                        Physics2DWorld.IgnoredLayerPairs.Add((a, b));
        }
    }
}
