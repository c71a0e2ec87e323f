/*
 * Stands in for the running engine: Start resets it, registers the scenes, loads scene 0 and lets
 * half a second pass. Execute then turns each typed line into clicks, key presses or waits. Every
 * input ends by stepping frames, so its effects are visible afterwards. Screen writes a text
 * snapshot of what is active: screens, labels, pictures, buttons, mouse targets, tweens and audio.
 * In a level it also reports the player, time scales, traps, power slots, foes, grid and
 * background. It finds all of this through object lookups and reads an NPC's private state by
 * reflection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace GameHost
{
	// Runs the game as Unity would: registers the scenes, loads scene 0, steps frames, and carries out
	// the typed commands (click NAME, key KEY, hold KEY SECONDS, wait SECONDS, screen).
	public class Session
	{
		/// <summary>
		/// Receives every report and error message this session writes.
		/// </summary>
		readonly TextWriter _out;

		public Session(TextWriter output)
		{
			_out = output;
		}

		public void Start()
		{
			Engine.Reset();
			Scenes.Register();
			SceneManager.LoadScene(0);
			Engine.Run(0.5f);
		}

		public void Execute(string line)
		{
			// Runs of spaces yield no empty words, so "wait   2" still has "2" as its second word.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A blank line does nothing and writes nothing.
			if (words.Length == 0)
				return;
			switch (words[0])
			{
				case "click":
					// Everything after "click" is joined back together, so object names that
					// contain spaces can be clicked.
					Click(words.Length > 1 ? string.Join(" ", words.Skip(1)) : "");
					break;
				case "key":
					// A plain key press is a hold of zero seconds: down for one frame, then up.
					Key(words.Length > 1 ? words[1] : "", 0f);
					break;
				case "hold":
					Key(words.Length > 1 ? words[1] : "", words.Length > 2 ? Seconds(words[2]) : 0f);
					break;
				case "wait":
					Engine.Run(words.Length > 1 ? Seconds(words[1]) : 0f);
					break;
				case "screen":
					_out.Write(Screen());
					break;
				default:
					_out.WriteLine("unknown command: " + words[0]);
					break;
			}
		}

		/// <summary>
		/// Parses with the invariant culture, so "0.5" means half a second on any machine. Text
		/// that is not a number makes float.Parse throw a FormatException.
		/// </summary>
		static float Seconds(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		void Click(string name)
		{
			GameObject target = Find(name);
			if (target == null)
			{
				_out.WriteLine("no object to click: " + name);
				return;
			}
			// A collider object with a mouse handler gets Unity's mouse message; anything else is
			// clicked as an NGUI widget.
			if (MouseTarget(target))
				target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			else
				NGUIHost.Click(target);
			// A tenth of a second runs after each click, so its reactions have happened before the
			// next command.
			Engine.Run(0.1f);
		}

		// what Unity's mouse clicks (not an NGUI widget): an enabled 2D collider on an object that takes OnMouseUpAsButton
		static bool MouseTarget(GameObject go)
		{
			Collider2D collider = go.GetComponent<Collider2D>();
			// An object with a UIButton is never a mouse target, so NGUI buttons that also carry a
			// collider take the NGUI path.
			return collider != null && collider.enabled && go.GetComponent<UIButton>() == null && Engine.Receives(go, "OnMouseUpAsButton");
		}

		// NAME, or NAME#N for the N-th active object of that name (copies of one prefab share a name)
		static GameObject Find(string name)
		{
			int hash = name.LastIndexOf('#');
			int n;
			// If the text after '#' is not a number, as in "A#b", the whole string is looked up as
			// a plain name.
			if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n))
				return Engine.Find(name);
			// "Card#2" finds hash = 4 and n = 2, then skips one match among objects named "Card"
			// and takes the second. If there are fewer matches, the result is null.
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
				.Where(go => go.name == name.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
		}

		void Key(string name, float seconds)
		{
			KeyCode key;
			// The key name is matched case-insensitively, so "space" and "Space" both work.
			if (!Enum.TryParse(name, true, out key))
			{
				_out.WriteLine("unknown key: " + name);
				return;
			}
			Engine.KeyDown(key);
			// One frame is stepped after the press and one after the release, so each edge falls
			// inside a frame.
			Engine.Frame();
			Engine.Run(seconds);
			Engine.KeyUp(key);
			Engine.Frame();
		}

		// What the screen would show: the toggled screens of every UI manager, the visible labels and
		// buttons, and in a level the player's state.
		public string Screen()
		{
			var text = new StringBuilder();
			text.AppendLine("scene: " + SceneManager.GetActiveScene().name);
			// UI managers with no Screens count as empty. A screen type toggled on in several
			// managers is listed once.
			var screens = UnityEngine.Object.FindObjectsOfType<UIManager>()
				.SelectMany(ui => ui.Screens ?? new ToggleObject[0])
				.Where(screen => screen.toggled)
				.Select(screen => screen.screenType.ToString())
				.Distinct();
			text.AppendLine("screens: " + string.Join(", ", screens));
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			{
				if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
					text.AppendLine("label " + label.name + ": " + label.text);
			}
			foreach (UITexture texture in UnityEngine.Object.FindObjectsOfType<UITexture>())
			{
				if (texture.gameObject.activeInHierarchy && texture.mainTexture != null)
					text.AppendLine("picture " + texture.name + ": " + texture.mainTexture.name);
			}
			var buttons = UnityEngine.Object.FindObjectsOfType<UIButton>()
				.Where(button => button.gameObject.activeInHierarchy)
				.Select(button => button.name + (button.isEnabled ? "" : " (disabled)"));
			text.AppendLine("buttons: " + string.Join(", ", buttons));
			// Each mouse target is listed with its animator's current state when it has an
			// animator, as the mini-game cards do.
			var mouse = UnityEngine.Object.FindObjectsOfType<Collider2D>().Select(c => c.gameObject).Where(MouseTarget)
				.Select(go => go.name + (go.GetComponent<Animator>() != null ? " " + Engine.AnimatorStateName(go.GetComponent<Animator>()) : ""));
			if (mouse.Any())
				text.AppendLine("mouse targets: " + string.Join(", ", mouse));
			var tweened = UnityEngine.Object.FindObjectsOfType<UITweener>()
				.Where(tween => tween.gameObject.activeInHierarchy && tween.tweenFactor == 1f)
				.Select(tween => tween.name).Distinct();
			text.AppendLine("tweened in: " + string.Join(", ", tweened));
			var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>()
				.Where(source => source.isPlaying && source.clip != null)
				.Select(source => source.name + "=" + source.clip.name);
			text.AppendLine("audio" + (AudioListener.volume == 0f ? " (muted)" : "") + ": " + string.Join(", ", playing));
			Player player = UnityEngine.Object.FindObjectOfType<Player>();
			if (player != null)
			{
				DamageListener damage = player.GetComponent<DamageListener>();
				Vector3 position = player.transform.position;
				// Durability shows 0 when the player has no DamageListener.
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: {0} at ({1:0.00}, {2:0.00}) coins {3} durability {4} speed {5:0.##}",
					player.state != null ? player.state.GetType().Name : "none", position.x, position.y,
					ScoreManager.GetCurrentScoreByType(ScoreType.CommonCollectable), damage != null ? damage.durability : 0f, player.runSpeed));
				text.AppendLine("time scales: " + string.Join(", ", Enum.GetValues(typeof(TimeChannelType)).Cast<TimeChannelType>()
					.Select(channel => channel + " " + TimeManager.TimeScale(channel).ToString("0.##", CultureInfo.InvariantCulture))));
				var traps = UnityEngine.Object.FindObjectsOfType<TrapBehaviour>().Select(trap => (Component)trap).Concat(UnityEngine.Object.FindObjectsOfType<DestructableBehavior>())
					.Select(trap => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0})", trap.name, trap.transform.position.x, trap.transform.position.y));
				text.AppendLine("traps: " + string.Join(", ", traps));
				PowerUpManager powers = UnityEngine.Object.FindObjectOfType<PowerUpManager>();
				if (powers != null)
					text.AppendLine("power slots: " + string.Join(", ", powers.powerUpSlots.Where(slot => slot.CurrentPower != null)
						.Select(slot => slot.type + " " + slot.CurrentPower.powerUpType + " " + (slot.isPowerActivated ? "active" : slot.isInteractive ? "ready" : slot.isAvailable ? "cooldown" : "off"))));
			}
			// An NPC whose private state is null is listed as "none".
			var foes = UnityEngine.Object.FindObjectsOfType<NPCBehaviour>().Select(npc => npc.name + " " + (NpcState.GetValue(npc)?.GetType().Name ?? "none") + At(npc))
				.Concat(UnityEngine.Object.FindObjectsOfType<ProjectileBehaviour>().Select(shot => shot.name
					+ (!shot.launched ? " held" : shot.GetAcceleration() > 0f ? " flying" : " stopped") + At(shot)))
				.Concat(UnityEngine.Object.FindObjectsOfType<WarningSignAnimationManager>().Select(sign => sign.name + " " + Engine.AnimatorStateName(sign.animator)))
				.Concat(UnityEngine.Object.FindObjectsOfType<SplatBehaviour>().Select(splat => splat.name + At(splat)));
			if (foes.Any())
				text.AppendLine("foes: " + string.Join(", ", foes));
			GridHUD grid = UnityEngine.Object.FindObjectOfType<GridHUD>();
			if (grid != null && grid.shown)
				text.AppendLine("grid: " + grid.spawnPoints.Length + " points");
			var pieces = UnityEngine.Object.FindObjectsOfType<BackgroundManager>().SelectMany(b => b.layers).SelectMany(l => l.spawnedObjects)
				.Select(go => go.transform.position.x).ToList();
			// The line is written only when pieces exist, since Min and Max throw on an empty
			// list.
			if (pieces.Count > 0)
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "background: {0} pieces from x {1:0.0} to {2:0.0}, parallax {3}", pieces.Count, pieces.Min(), pieces.Max(),
					UnityEngine.Object.FindObjectsOfType<ParallaxManager>().SelectMany(p => p.layers).Sum(l => l.spawnedObjects.Count)));
			if (Time.timeScale == 0f)
				text.AppendLine("time: paused");
			return text.ToString();
		}

		/// <summary>
		/// The field is looked up once and shared by every snapshot.
		/// </summary>
		static readonly System.Reflection.FieldInfo NpcState = typeof(NPCBehaviour).GetField("_state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

		static string At(Component component)
		{
			// The leading space lets the position go straight after a name.
			return string.Format(CultureInfo.InvariantCulture, " ({0:0.0}, {1:0.0})", component.transform.position.x, component.transform.position.y);
		}
	}
}
