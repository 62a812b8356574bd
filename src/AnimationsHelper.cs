/*
 * Gives a character one animation interface whether it has an Animator or a legacy Animation
 * component. SetBool and SetTrigger pass straight to the Animator when one exists; otherwise
 * ApplyAction finds a CharacterAction by name, fires its events and plays its clip through
 * PlayAnimation. The shared currentAction is read for its mustEnd flag, replaced only when a clip
 * plays at once, and reset by Update.
 */
using UnityEngine;

public class AnimationsHelper : MonoBehaviour
{
	public Animator animator;
	public Animation animation;

	public GameObject target;

	public CharacterAction[] actions;

	public CharacterAction currentAction;


	/// <summary>
	/// The Animator is preferred when both are present, and target stays null when neither is
	/// found.
	/// </summary>
	private void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		animation = GetComponentInChildren<Animation>();

		if (animator != null)
		{
			target = animator.gameObject;
		}

		else if (animation != null)
		{
			target = animation.gameObject;
		}
	}

	private void Update()
	{
		// Only the Animation path is tracked: once the current clip stops, currentAction becomes
		// the action whose animationName matches the default clip.
		if (animator == null && !animation.IsPlaying(currentAction.animationName))
		{
			foreach (CharacterAction action in actions)
			{
				if (action.animationName == animation.clip.name)
				{
					currentAction = action;
					break;
				}
			}
		}
	}

	public void SetBool(string _name, bool value)
	{
		if (animator != null)
		{
			animator.SetBool(_name, value);
		}
		else
		{
			ApplyAction(_name);
		}
	}

	public void SetTrigger(string _name)
	{

		if (animator != null)
		{
			animator.SetTrigger(_name);
		}
		else
		{
			ApplyAction(_name);
		}
	}

	private void ApplyAction(string _name)
	{
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].name == _name)
			{

				foreach(var action in actions[i].events){
					// The endAttack delay is rewritten before Act, so the events Act passes on
					// carry 1.2 when tier5_attackspeed is 1 and 0.6 otherwise.
					if (action.functionName == "endAttack")
					{
						if (ArenaUpgrades.Instance.tier5_attackspeed == 1) {
							action.delay = 1.2f;
						} else {
							action.delay = 0.6f;
						}
					}
				}
				
				actions[i].Act();
				if (PlayAnimation(actions[i]))
				{
					currentAction = actions[i];
				}

				break;
			}
		}
	}

	private bool PlayAnimation(CharacterAction action)
	{
		foreach (AnimationEvent e in action.events)
		{
			if (e.go == null)
			{
				e.go = animation.gameObject;
			}
		}

		// Because && binds tighter than ||, die1 always plays at once; other clips play at once
		// only if they are interruptible and the current action is not mustEnd, otherwise they are
		// queued and returning false leaves currentAction unchanged.
		if (action.animationName == "die1" || action.interrupt && !(currentAction.mustEnd))
		{
			animation[action.animationName].speed = 1f;
			if (action.animationName == "attack1" && this.gameObject.CompareTag("Player"))
			{
				if (ArenaUpgrades.Instance.tier5_attackspeed == 1) {
					animation[action.animationName].speed = 1f;
				} else {
					animation[action.animationName].speed = 2f;
				}
			}
			animation.CrossFade(action.animationName, action.blendTime);
		}
		else
		{
			if (action.animationName == "attack1" && this.gameObject.CompareTag("Player"))
			{
				if (ArenaUpgrades.Instance.tier5_attackspeed == 1)
				{
					animation[action.animationName].speed = 1f;
				} else {
					animation[action.animationName].speed = 2f;
				}
			}
			animation.CrossFadeQueued(action.animationName, action.blendTime);
			return false;
		}
		return true;
	}
}
