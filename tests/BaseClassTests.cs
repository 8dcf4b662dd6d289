/*
 * Tests the shared base classes directly rather than through a scene: damage and death in
 * BaseEnemyManager and BasePlayerManager through small subclasses that count Die calls, pausing
 * through BaseGameController, and the scene each BaseUIManager button loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BaseClassTests : GameTest
    {
        /// <summary>
        /// Die is overridden to count its calls so that the test can see how often the base damage
        /// code reaches it, and movement and Init are left empty.
        /// </summary>
        class Enemy : BaseEnemyManager
        {
            public int deaths;
            public override void Die() { deaths++; }
            public override void movement(Vector3 dir) { }
            public override void Init() { }
        }

        class Hero : BasePlayerManager
        {
            public int deaths;
            public override void Die() { deaths++; }
        }

        // Damage floors health at 0 and calls Die once when it gets there.
        [Fact]
        public void DamageFloorsHealthAndDiesOnceAtZero()
        {
            Enemy enemy = new GameObject("enemy").AddComponent<Enemy>();
            Hero hero = new GameObject("hero").AddComponent<Hero>();
            // The assertions only hold for a starting health above 60 and no more than 120: the
            // first hit of 60 must not kill, and the second must leave exactly 0 with one Die
            // call.
            enemy.Damange(60);
            hero.Damange(60);
            Assert.Equal(0, enemy.deaths + hero.deaths);
            enemy.Damange(60);
            hero.Damange(60);
            Assert.Equal(0, enemy.health);
            Assert.Equal(0, hero.health);
            Assert.Equal(1, enemy.deaths);
            Assert.Equal(1, hero.deaths);
        }

        [Fact]
        public void PausedStopsAndRestartsTime()
        {
            Start();
            BaseGameController game = new GameObject("game").AddComponent<BaseGameController>();
            // While Paused is true, Time.time must stay the same across a one-second wait, and
            // after unpausing it must advance by nearly that second.
            game.Paused = true;
            float before = Time.time;
            Run("wait 1");
            Assert.Equal(before, Time.time);
            game.Paused = false;
            Run("wait 1");
            Assert.True(Time.time > before + 0.9f);
        }

        [Fact]
        public void SceneButtonsLoadTheirScenes()
        {
            Start();
            // Each button runs on a fresh BaseUIManager: start loads build index 2, return loads 1
            // and restart loads 2 again.
            new GameObject("ui").AddComponent<BaseUIManager>().startButtonClick();
            Run("wait 0.1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            new GameObject("ui").AddComponent<BaseUIManager>().returnButtonClick();
            Run("wait 0.1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            new GameObject("ui").AddComponent<BaseUIManager>().restartButtonClick();
            Run("wait 0.1");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
