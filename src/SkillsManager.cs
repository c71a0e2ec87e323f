using UnityEngine;

public class SkillsManager : MonoBehaviour {

	public bool autoInit = false;
	public bool autoDisable = false;

// Variable for default skill when player isn't have any skill
	public PermanentSkill defaultSkill;
	public InstantSkill[] instantSkills;
	public PermanentSkill[] permanentSkills;
	public SkillGetter[] permanentSkillsGetters;

	private InstantSkill _equippedInstantSkill = null;

	#region Unity methods
	// Use this for initialization
	void Start () {
		if(autoInit) {
			InitializeAll();
		}

		if(autoDisable) {
			DisableAll ();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	#endregion

	/// <summary>
	/// Use the current(equipped) instant skill.
	/// </summary>
	public void Use() {
		_equippedInstantSkill.Use();
	}

	public void UnequipSkill() { 
	}

	public void EquipSkill(InstantSkill skill) {
		_equippedInstantSkill = skill;
	}

	/// <summary>
	/// Initializes the available skill.
	/// </summary>
	public void InitializeAll () {
		for(var i = 0; i < permanentSkills.Length; i++) {
			var skill = permanentSkills[i];
			skill.Initialize();
		}
		
	}

	/// <summary>
	/// Subscribes to the collision begin.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void SubscribeToCollisionBegin<SkillType>(SkillGetter.GetCollisionInfo callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetCollisionEnterInfoEvent += callback;
	}

	/// <summary>
	/// Unsubscribes to the collision begin.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void UnsubscribeToCollisionBegin<SkillType>(SkillGetter.GetCollisionInfo callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetCollisionEnterInfoEvent -= callback;
	}

	/// <summary>
	/// Subscribes to the collision end.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void SubscribeToCollisionEnd<SkillType>(SkillGetter.GetCollisionInfo callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetCollisionLeaveInfoEvent += callback;
	}

	/// <summary>
	/// Unsubscribes to the collision end.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void UnsubscribeToCollisionEnd<SkillType>(SkillGetter.GetCollisionInfo callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetCollisionLeaveInfoEvent -= callback;
	}

	/// <summary>
	/// Subscribes to the trigger begin.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void SubscribeToTriggerBegin<SkillType>(SkillGetter.GetInfoDelegate callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetInfoBeginEvent += callback;
	}

	/// <summary>
	/// Unsubscribes from the trigger begin.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void UnsubscribeFromTriggerBegin<SkillType>(SkillGetter.GetInfoDelegate callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetInfoBeginEvent -= callback;
	}

	/// <summary>
	/// Subscribes to the trigger end.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void SubscribeToTriggerEnd<SkillType>(SkillGetter.GetInfoDelegate callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetInfoEndEvent += callback;
	}

	/// <summary>
	/// Unsubscribes from the trigger end.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void UnsubscribeFromTriggerEnd<SkillType>(SkillGetter.GetInfoDelegate callback) where SkillType : SkillGetter {
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		skillGetter.GetInfoEndEvent -= callback;
	}

	/// <summary>
	/// Enables the skill.
	/// </summary>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void EnableSkill<SkillType>() where SkillType : PermanentSkill {
		var skill = GetPermanentSkill<SkillType>();
		skill.Enable ();
	}

	/// <summary>
	/// Disables the skill.
	/// </summary>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public void DisableSkill<SkillType>() where SkillType : PermanentSkill {
		var skill = GetPermanentSkill<SkillType>();
		skill.Disable ();
	}

	/// <summary>
	/// Disables all skills.
	/// </summary>
	public void DisableAll () {
		for(var i = 0; i < permanentSkills.Length; i++) {
			var skill = permanentSkills[i];
			skill.Disable ();
		}
		
	}

	/// <summary>
	/// Gets current skill by type
	/// </summary>
	/// <returns><see cref="Skill"/></returns>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public PermanentSkill GetPermanentSkill<SkillType>() where SkillType : PermanentSkill 
	{
		for(var i = 0; i < permanentSkills.Length; i++) {
			var skill = permanentSkills[i];
			var equalitySkill = skill as SkillType;
			if (equalitySkill) {
				return skill;
			}
		}

		return defaultSkill;
	}

	/// <summary>
	/// Gets current skill area by skill type
	/// /// </summary>
	/// <returns>skill range as float</returns>
	/// <typeparam name="SkillType">The 1st type parameter.</typeparam>
	public float GetSkillArea<SkillType>() where SkillType : PermanentSkill
	{
		var skill = GetPermanentSkill<SkillType>();
		var skillGetter = (SkillGetter)skill;
		return skillGetter.GetSkillRange ();
	}
}
