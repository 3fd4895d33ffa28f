// Tests of the pirate battleship battle in the game scene: the level choice starts a battle against a pirate ship of
// that level; cannonballs hurt the other ship through its hitbox's trigger, and the battle ends in victory or defeat.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BattleshipTests
{
    static void StartLevelOne()
    {
        StartBattleButton[] buttons = Object.FindObjectsOfType<StartBattleButton>(true);
        buttons.Single(b => b.id == 0).GetComponent<Button>().onClick.Invoke();
        buttons.Where(b => b.id == 1).OrderBy(b => b.name).First().GetComponent<Button>().onClick.Invoke();
        Loop.RunFrames(2);
    }

    [Fact]
    public void LevelOneBattleIsWonByFiringAndLostByNot()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BattleshipManager bm = BattleshipManager.instance;
        BattleShip player = bm.playerBattleship, enemy = bm.enemyBattleship;
        StartLevelOne();
        Assert.True(bm.inBattle);
        // A level 1 pirate: a level 1 hull halved.
        Assert.Equal(25, enemy.maxHp);
        player.stamina = 0;
        player.TryToHeal();
        Assert.Equal(0, player.stamina);

        // Two level 1 cannons (2 damage each) cost 30 each; both balls fly +X into the pirate's hitbox.
        player.stamina = 100;
        player.TryToShootCannonballs();
        Assert.Equal(40, player.stamina);
        for (int i = 0; i < 300 && Object.FindObjectsOfType<Cannonball>().Any(c => c.isPlayer); i++) Loop.RunFrames(1);
        Assert.Equal(21, enemy.health);

        double gold = Game.current.gold;
        for (int i = 0; i < 30 * 120 && bm.inBattle; i++)
        {
            player.TryToShootCannonballs();
            Loop.RunFrames(1);
        }
        Assert.True(enemy.isDead);
        Assert.Equal(gold + 50, Game.current.gold);

        // Not firing, the player's ship sinks under the pirate's fire.
        StartLevelOne();
        for (int i = 0; i < 30 * 120 && bm.inBattle; i++) Loop.RunFrames(1);
        Assert.True(player.isDead);
        Assert.Equal(gold + 50, Game.current.gold);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheBuildPointsBarShowsTheShipsPointsNotItsHealth()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BattleshipManager bm = BattleshipManager.instance;
        StartLevelOne();
        bm.playerBattleship.TryToShootCannonballs();
        Loop.RunFrames(1);
        BarScript bar = bm.playerShipUI.buildPointsBar;
        Assert.Equal(bm.playerBattleship.stamina, bar.currValue, 3);
        Assert.Equal(bm.playerBattleship.maxBp, bar.maxValue);
        TestScenes.AssertNoException();
    }
}
