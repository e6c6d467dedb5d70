using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
namespace Tests { public class ZzEndlessDbg { [Fact] public void Dbg() {
  var c = Game.Start("FightEndless");
  c.Execute("click Canvas-UI/UIstat/buttonStrat");
  for (int k = 0; k < 6; k++) { c.Execute("wait 5");
    var hp = PlayerHP._playerHP; 
    System.Console.Error.WriteLine($"t={Time.time} hp={hp.myNowMeHP} col={hp.GetComponent<CircleCollider2D>().enabled} player={eventhings.playerPos} speed={eventhings.PlayerAllSpeed}");
    foreach (var m in eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>()) System.Console.Error.WriteLine($"  {m.name} {m.transform.position} {m.GetComponent<CircleCollider2D>().enabled} layer={m.gameObject.layer} mv={m.GetComponent<MonsterMove>().enabled}");
  }
  System.Console.Error.WriteLine(string.Join("\n", LogBook.Lines.Distinct().Take(30)));
}}}
