// Each test is a run of the example's scenes and commands, from an empty save and fresh statics,
// already in the main menu.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Run
{
	readonly StringWriter output = new StringWriter();

	protected Run()
	{
		foreach (var f in typeof(Constant).GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral))
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		BackStack.stack.Clear();
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Boot();
	}

	protected static void Boot(bool clearData = false)
	{
		Host.Start(clearData);
		Do("wait 1");
	}

	protected static void Do(params string[] lines)
	{
		foreach (var line in lines) Host.Do(line);
	}

	// What was printed since the last call.
	protected string Printed()
	{
		var text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected static GameObject Obj(string name) => Host.Find(name);
	protected static bool Shown(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
	protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
	protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
	protected static bool Pressable(string name) => Shown(name) && Get<UnityEngine.UI.Button>(name).interactable;
	protected static float Health(string name) => Get<HealthScript>(name).currentHealth;

	protected static void Play(int level)
	{
		Do("press Play", "press Episode" + (level <= 5 ? 1 : level <= 10 ? 2 : 3), "press Level" + level, "wait 1.5");
		Assert.Equal(Constant.GameplayScreen, Application.loadedLevelName);
		Do("press Go");
	}

	protected static void Kill(params string[] enemies)
	{
		foreach (var enemy in enemies) Do("send " + enemy + " Damage 200");
	}

	// Both waves of a level of 1-5, then the level-complete dialog's 3 s.
	protected static void WinTwoWaves()
	{
		Kill("Enemy1", "Enemy2");
		Do("wait 14.1");
		Kill("Enemy3", "Enemy4");
		Do("wait 3.1");
	}
}
