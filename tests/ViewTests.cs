/*
 * Drives the game through Play and Host. Each test loads a scene or the arena after a reset,
 * advances simulated time with Host.Wait or Host.Frame, and feeds contacts, stick input or key
 * presses. It then checks component state, audio, UI and Host.Output. Engine state is static and
 * shared, so every test starts with a Play call that resets it. Many tests end by requiring
 * Host.Errors to be zero, so any logged error fails them even when every other assertion passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests
{
	/// <summary>
	/// Looks the spawned enemy up by its clone path under enemyBox on every call, so callers always
	/// get the current instance; J28 expects it to be null once the kill zone has removed the
	/// enemy.
	/// </summary>
	static GameObject Enemy()
	{
		return Play.Go("enemyBox/Enemy(Clone)");
	}

	/// <summary>
	/// Passes only when t's forward is within about 2.6 degrees of the direction to target, since
	/// cos(2.56°) ≈ 0.999; if target equals t.position the normalized vector is zero, the dot is 0
	/// and the check fails.
	/// </summary>
	static bool Faces(Transform t, Vector3 target)
	{
		return Vector3.Dot(t.forward, (target - t.position).normalized) > 0.999f;
	}

	[Fact]
	public void J25_MusicAndSounds()
	{
		Play.Arena(0);
		var gm = Play.Get<GameManager>("GameManager");
		var music = Play.Get<AudioSource>("GameManager");
		Assert.Contains(music.lastPlayed, gm.musics);
		// Waiting one second past the clip's length checks that music keeps playing after the
		// first track ends.
		Host.Frame(music.lastPlayed.length + 1);
		Assert.True(music.isPlaying);
		gm.PlaySound(3, 0.5f);
		Assert.Equal("swing", gm.soundManager.lastPlayed.name);
		Assert.Equal(0.5f, gm.soundManager.lastVolume);
		gm.SoundPlay("ButtonSound");
		Assert.True(Play.Get<AudioSource>("ButtonSound").isPlaying);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J26_PropsAndDoors()
	{
		Play.Arena(0);
		Host.Wait(0.3f);
		var barrel = Play.Go("Barrel");
		// Three hits 0.25 s apart each fall outside the 0.2 s window tested below, so all count
		// and the third breaks the barrel.
		for (int i = 0; i < 3; i++)
		{
			Host.Contact(barrel, Play.Go("Player/Sword"));
			Host.Wait(0.25f);
		}
		Assert.False(barrel.GetComponent<Collider>().enabled);
		// The pieces must be pushed toward positive x and z.
		var push = Play.Get<Rigidbody>("Barrel/Piece1").velocity;
		Assert.True(push.x > 0 && push.z > 0);
		Host.Wait(3);
		// Uses Unity's overloaded ==, which is true once the object has been destroyed.
		Assert.True(barrel == null);
		var door = Play.Go("Door");
		var anim = door.GetComponent<Animator>();
		Host.Contact(door, Play.Go("Player"));
		Assert.True(anim.GetBool("isOpen"));
		Assert.Equal("door", Play.Get<AudioSource>("SoundManager").lastPlayed.name);
		// The false argument ends the contact, which closes the door again.
		Host.Contact(door, Play.Go("Player"), false);
		Assert.False(anim.GetBool("isOpen"));
		Host.Contact(door, Enemy());
		Assert.True(anim.GetBool("isOpen"));
		// Setting IsLocked alone must turn off the animator and collider and freeze the rigidbody.
		door.GetComponent<Doors>().IsLocked = true;
		Assert.False(anim.enabled || door.GetComponent<Collider>().enabled);
		Assert.Equal(RigidbodyConstraints.FreezeAll, door.GetComponent<Rigidbody>().constraints);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void Breakable_hit_within_02s_does_not_count()
	{
		Play.Arena(0);
		Host.Wait(0.3f);
		var barrel = Play.Get<Breakable>("Barrel");
		// First hit at t; the hit at t+0.1 is ignored, so health stays 2; the hit at t+0.25 counts
		// and health drops to 1.
		Host.Contact(barrel.gameObject, Play.Go("Player/Sword"));
		Host.Wait(0.1f);
		Host.Contact(barrel.gameObject, Play.Go("Player/Sword"));
		Assert.Equal(2, barrel.Health);
		Host.Wait(0.15f);
		Host.Contact(barrel.gameObject, Play.Go("Player/Sword"));
		Assert.Equal(1, barrel.Health);
		// With both flags cleared, the breaking hit must keep the Barrel object while its pieces
		// are still removed within 3.1 s.
		barrel.destroyMainObject = barrel.disableMainCollider = false;
		Host.Wait(0.25f);
		Host.Contact(barrel.gameObject, Play.Go("Player/Sword"));
		Host.Wait(3.1f);
		Assert.True(Play.Go("Barrel") != null && Play.Go("Barrel/Piece1") == null);
	}

	[Fact]
	public void J27_Radar()
	{
		Play.Arena(0);
		Host.Frame();
		Assert.Equal(20, MapNavigator.IconDistance);
		// While the enemy is close, its radar point sits exactly on it.
		Assert.Equal(Enemy().transform.position, Enemy().GetComponent<AiController>().radarPoint.transform.position);
		Arrow.Target = Enemy().transform;
		Host.Stick(0, -1);
		Host.Wait(4);
		Host.Stick(0, 0);
		var player = Play.Go("Player").transform;
		// The radar camera keeps a fixed vertical offset above the player after four seconds of
		// backward movement.
		Assert.Equal(player.position + new Vector3(0, 6.377497f, 0), Play.Go("Radar Camera").transform.position);
		var arrow = Play.Go("Arrow").transform;
		Assert.True(Faces(arrow, Enemy().transform.position));
		Play.Get<BotSpawner>("BotSpawner").SpawnPot();
		Host.Frame();
		var marker = Play.Get<HealPotion>("Potion(Clone)").radarPoint;
		// After that movement the potion's marker lies 20 units from the player, matching
		// IconDistance, checked to two decimals.
		Assert.Equal(20, Vector3.Distance(marker.transform.position, player.position), 2);
		Host.Contact(Play.Go("Player"), Play.Go("Potion(Clone)"));
		Host.Contact(Play.Go("KillZone"), Enemy());
		Host.Wait(0.1f);
		Assert.True(marker == null);
		Assert.False(Play.Go("Arrow").activeSelf);
		// Changing the prefab makes the next spawn a boss, whose radar point is scaled to 2.
		Play.Get<AiController>("Prefabs/Enemy").isBoss = true;
		BotSpawner.Instance.SpawnBot();
		Host.Frame();
		Assert.Equal(2, Enemy().GetComponent<AiController>().radarPoint.transform.localScale.x, 3);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J28_ViewHelpers()
	{
		Play.Scene(2);
		var play = Play.Go("BtnPlay").transform;
		// Expected x = 100 × (1280 / 720) / (4 / 3) = 177.78 / 1.3333 ≈ 133.333; 100 * 1280 is
		// computed in int before the float division.
		Assert.Equal(100 * 1280 / 720f / (4 / 3f), play.position.x, 3);
		Host.PressKey(KeyCode.U);
		Host.Frame();
		// Pressing U must leave the button where it was.
		Assert.Equal(100 * 1280 / 720f / (4 / 3f), play.position.x, 3);
		Play.Go("Skills").SetActive(true);
		Host.Frame();
		Assert.True(Play.Go("BtnBack").activeSelf && Play.Go("BtnMoney").activeSelf);
		Play.Go("Skills").SetActive(false);
		Host.Frame();
		Assert.False(Play.Go("BtnBack").activeSelf || Play.Go("BtnMoney").activeSelf);
		play.GetComponent<ClickBehaviour>().PerformClick();
		Assert.True(Play.Go("PopupLevels").activeSelf);

		Play.Arena(0);
		Host.Stick(1, 0);
		Host.Wait(1);
		var player = Play.Go("Player").transform.position;
		var cam = Play.Go("Main Camera").transform;
		// The main camera follows the player at the fixed offset (-8, 10, -8).
		Assert.Equal(player + new Vector3(-8, 10, -8), cam.position);
		var canvas = Play.Go("enemyBox/Enemy(Clone)/CanvasBot").transform;
		Assert.True(Faces(canvas, cam.position));
		Play.Get<BotSpawner>("BotSpawner").SpawnPot();
		Host.Wait(1);
		Assert.Equal(20, Play.Go("Potion(Clone)").transform.rotation.eulerAngles.y, 0);
		Host.Contact(Enemy(), Play.Go("Player/Sword"));
		// Blood from the hit must still exist at 4.9 s and be gone by 5.1 s.
		Host.Wait(4.9f);
		Assert.NotNull(Play.Go("Blood(Clone)"));
		Host.Wait(0.2f);
		Assert.Null(Play.Go("Blood(Clone)"));
		Host.Contact(Play.Go("KillZone"), Enemy());
		Host.Frame();
		Assert.Null(Enemy());
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J29_Ads()
	{
		Play.Scene(2);
		var ads = Play.Go("Ads");
		Host.Frame();
		// With a 0.5 s delay pending, loading Game must keep the same Ads object, leave one
		// GBNHZshow and print "Ad shown" once.
		Play.Get<AdsGladiator>("AdsGladiator").ExecuteAfter(0.5f, null);
		Application.LoadLevel("Game");
		Host.Wait(0.6f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Same(ads, Play.Go("Ads"));
		Assert.Single(Object.FindObjectsOfType<GBNHZshow>());
		Assert.Single(Host.Output, "Ad shown");
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void AdsGladiator_mercy_and_unscaled_delay()
	{
		Play.Arena(0);
		var ads = Play.Get<AdsGladiator>("AdsGladiator");
		Play.Get<GameManager>("GameManager").ButtonPause(true);
		// A delayed call and then an immediate call, both with 30 as the second argument, must
		// print nothing.
		ads.ExecuteAfter(4.5f, 30);
		Host.Wait(4.6f);
		ads.ExecuteNow(30);
		Assert.DoesNotContain("Ad shown", Host.Output);
		Host.Frame(30);
		ads.ExecuteAfter(4.5f, null);
		Host.Wait(4.4f);
		Assert.DoesNotContain("Ad shown", Host.Output);
		Host.Wait(0.2f);
		Assert.Single(Host.Output, "Ad shown");
		// A second ExecuteNow right after the ad has been shown adds no output.
		ads.ExecuteNow(30);
		Assert.Single(Host.Output, "Ad shown");
	}

	[Fact]
	public void J30_PoliceWC()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("skill_4_1", 1);
		var shop = Play.Get<ShopManager>("GameManager");
		int money = shop.money;
		// Host.Contact returns true the first time and false on a repeated contact with the same
		// pair.
		Assert.True(Host.Contact(Play.Go("WC"), Play.Go("Player")));
		Assert.Equal("whistle", Play.Get<AudioSource>("WC").lastPlayed.name);
		Assert.False(Host.Contact(Play.Go("WC"), Play.Go("Player")));
		var police = Play.Go("Police");
		// Touching the police with the body pays nothing; only the sword pays 26 gold, once.
		Host.Contact(police, Play.Go("Player"));
		Assert.Equal(money, shop.money);
		Host.Contact(police, Play.Go("Player/Sword"));
		Assert.False(Host.Contact(police, Play.Go("Player/Sword")));
		Assert.Equal(money + 26, shop.money);
		Assert.True(police.GetComponent<Animator>().GetBool("Hit"));
		Host.Frame();
		Assert.Equal("+ 26G, + 1XP", Play.Get<Text>("LootDisplay").text);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void J31_Bars()
	{
		Play.Scene(2);
		// Fill 3 leaves Segment2 as the last active segment and Segment3 off.
		Play.Get<Bar>("ArmorShop/MainBar").Fill = 3;
		Assert.True(Play.Go("MainBar/Segment2").activeSelf);
		Assert.False(Play.Go("MainBar/Segment3").activeSelf);
		var fill = Play.Get<SimpleBarFill>("ArmorShop/TrueBar");
		// Values above 1 are clamped, so fillAmount is 1.
		fill.Fill(1.5f);
		Assert.Equal(1, fill.GetComponent<Image>().fillAmount);
		fill.Fill(0.25f);
		Assert.Equal(0.25f, fill.GetComponent<Image>().fillAmount);
		var points = Play.Get<SkillsBarFill>("SkillPoints");
		// Fill(2, 5) marks index 1 filled, index 4 opened and index 5 blocked.
		points.Fill(2, 5);
		Assert.Equal(new[] { "filled", "opened", "blocked" }, new[] { points.bar[1].sprite.name, points.bar[4].sprite.name, points.bar[5].sprite.name });
	}

	[Fact]
	public void J32_ArrayHelpers()
	{
		Play.Scene(2);
		var points = Play.Go("GamePoints/#BotPoints").transform.Childs();
		Assert.Equal(new[] { "BotPoint0", "BotPoint1", "BotPoint2" }, System.Array.ConvertAll(points, p => p.name));
		Assert.True(points.Contains(points[1]));
		Assert.False(points.Contains(Play.Go("PotPoint0").transform));
		Assert.Contains(points.RandomItem(), points);
		Assert.Contains(new List<Transform>(points).RandomItem(), points);
		Assert.Same(points[2], new List<Transform>(points).LastItem());
		// Asking for 5 items from 3 points still returns 5, so items must repeat here.
		var five = points.RandomArray(5);
		Assert.Equal(5, five.Length);
		Assert.All(five, p => Assert.Contains(p, points));
	}

	[Fact]
	public void RandomArray_no_repeats_while_count_below_length()
	{
		Play.Scene(2);
		var points = Play.Go("GamePoints/#BotPoints").transform.Childs();
		// Thirty trials with count 2, below the 3 points, must never pick the same point twice
		// with either overload.
		for (int i = 0; i < 30; i++)
		{
			var two = points.RandomArray(2);
			Assert.NotSame(two[0], two[1]);
			two = points.RandomArray(2, false);
			Assert.NotSame(two[0], two[1]);
		}
	}

	[Fact]
	public void J33_AnimationActions()
	{
		Play.Arena(0);
		var animation = Play.Get<Animation>("Player/Model");
		var button = Play.Get<Button>("BtnAttack");
		Assert.True(animation.IsPlaying("idle"));
		Play.Get<playerControl>("Player").AttackF();
		Assert.True(animation.IsPlaying("attack1"));
		Assert.Equal(1, animation["attack1"].speed);
		Host.Wait(1.1f);
		// At 1.1 s the attack button is still disabled; by 1.25 s it is usable again and the model
		// is back to idle.
		Assert.False(button.interactable);
		Host.Wait(0.15f);
		Assert.True(button.interactable);
		Assert.True(animation.IsPlaying("idle"));
		var rig = new GameObject("Rig");
		var animator = new GameObject("Body").AddComponent<Animator>();
		animator.transform.SetParent(rig.transform);
		// The helper on the parent must forward the trigger and the bool to the Animator on its
		// child Body.
		var helper = rig.AddComponent<AnimationsHelper>();
		helper.SetTrigger("isAttack");
		helper.SetBool("isDeath", true);
		Assert.True(animator.GetBool("isAttack") && animator.GetBool("isDeath"));
		Host.Frame();
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void AnimationsHelper_interrupt_mustEnd_die_and_skill_speed()
	{
		Play.Arena(0);
		PlayerPrefs.SetInt("skill_5_1", 1);
		var animation = Play.Get<Animation>("Player/Model");
		var helper = Play.Go("Player").GetComponentInChildren<AnimationsHelper>();
		Host.Stick(0, 1);
		Host.Frame();
		Assert.True(animation.IsPlaying("run"));
		Play.Get<playerControl>("Player").AttackF();
		// With skill_5_1 set, the attack animation plays at double speed.
		Assert.Equal(2, animation["attack1"].speed);
		Host.Wait(0.5f);
		Assert.True(animation.IsPlaying("attack1"));
		Assert.False(Play.Get<Button>("BtnAttack").interactable);
		Host.Wait(0.2f);
		// The shorter attack ends by 0.7 s and returns to run because the stick is still held.
		Assert.True(animation.IsPlaying("run"));
		Play.Get<playerControl>("Player").AttackF();
		// Setting isDeath interrupts the running attack and plays die1 at once.
		helper.SetBool("isDeath", true);
		Assert.True(animation.IsPlaying("die1"));
	}
}
