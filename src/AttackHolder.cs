/*
 * Keeps one object pool per configured attack prefab, keyed by the integer value of AttackTypes,
 * and hands out pooled attack instances on request. Awake builds a pool for each assigned prefab
 * field, each starting with one instance parented under this holder, while unassigned fields get
 * no pool. GetAttackForType looks the pool up by type, so callers holding either the enum or its
 * integer get an instance, or null when that type has no pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackHolder : MonoBehaviour {

	//Warning changing int value will break compatibility with HeroAttackData
	public enum AttackTypes
	{
		Attack_Combo_01 = 0,
		Attack_Combo_02 = 1,
		Attack_Combo_03 = 2,
		Attack_Combo_04 = 3,
		Attack_Combo_05 = 4,
		Attack_Combo_06 = 5,
		
		/// <summary>
		/// Categories sit in separate hundreds (combo from 0, skill from 100, charge from 200,
		/// swipe at 501), so every key added to the pool dictionary is distinct.
		/// </summary>
		Attack_Skill_01 = 100,
		Attack_Skill_02 = 101,
		Attack_Skill_03 = 102,
		Attack_Skill_04 = 103,
		Attack_Skill_05 = 104,
		
		Attack_Charge_01 = 200,
		Attack_Charge_02 = 201,
		Attack_Charge_03 = 202,
		
		Attack_Swipe_01 = 501,
	}
	
	public AAttack Attack_Combo_01;
	public AAttack Attack_Combo_02;
	public AAttack Attack_Combo_03;
	public AAttack Attack_Combo_04;
	public AAttack Attack_Combo_05;
	public AAttack Attack_Combo_06;
	
	public AAttack Attack_Skill_01;
	public AAttack Attack_Skill_02;
	public AAttack Attack_Skill_03;
	public AAttack Attack_Skill_04;
	public AAttack Attack_Skill_05;

    public AAttack Attack_Charge_01;
	public AAttack Attack_Charge_02;
	public AAttack Attack_Charge_03;
	
	public AAttack Attack_Swipe_01;
	
	public int ComboCount = 3;
	
	private Dictionary<int, PoolSystem<AAttack>> AttackPoolForTypes = new Dictionary<int, PoolSystem<AAttack>>();
	
	void Awake () 
	{
		GeneratePoolForPrefab(Attack_Combo_01,AttackTypes.Attack_Combo_01);
		GeneratePoolForPrefab(Attack_Combo_02,AttackTypes.Attack_Combo_02);
		GeneratePoolForPrefab(Attack_Combo_03,AttackTypes.Attack_Combo_03);
		GeneratePoolForPrefab(Attack_Combo_04,AttackTypes.Attack_Combo_04);
		GeneratePoolForPrefab(Attack_Combo_05,AttackTypes.Attack_Combo_05);
		GeneratePoolForPrefab(Attack_Combo_06,AttackTypes.Attack_Combo_06);
		
		GeneratePoolForPrefab(Attack_Skill_01,AttackTypes.Attack_Skill_01);
		GeneratePoolForPrefab(Attack_Skill_02,AttackTypes.Attack_Skill_02);
		GeneratePoolForPrefab(Attack_Skill_03,AttackTypes.Attack_Skill_03);
		GeneratePoolForPrefab(Attack_Skill_04,AttackTypes.Attack_Skill_04);
		GeneratePoolForPrefab(Attack_Skill_05,AttackTypes.Attack_Skill_05);
        
        GeneratePoolForPrefab(Attack_Charge_01,AttackTypes.Attack_Charge_01);
		GeneratePoolForPrefab(Attack_Charge_02,AttackTypes.Attack_Charge_02);
		GeneratePoolForPrefab(Attack_Charge_03,AttackTypes.Attack_Charge_03);
		
		GeneratePoolForPrefab(Attack_Swipe_01,AttackTypes.Attack_Swipe_01);
	}
	
	void GeneratePoolForPrefab(AAttack attackPrefab, AttackTypes attackType)
	{
		// Skipping null prefabs keeps empty slots out of the dictionary, which is why lookups for
		// them return null.
		if(attackPrefab != null)
		{
			PoolSystem<AAttack> attackPool = new PoolSystem<AAttack>();
			attackPool.GeneratePoolFromPrefab(attackPrefab,1,this.transform);
			AttackPoolForTypes.Add((int)attackType, attackPool);
		}
	}
	
	public AAttack GetAttackForType(AttackTypes attackType)
	{
		return GetAttackForType((int)attackType);
	}
	
	/// <summary>
	/// Accepts the raw integer form; unknown values return null instead of throwing, since
	/// TryGetValue is used.
	/// </summary>
	public AAttack GetAttackForType(int attackType)
	{
		PoolSystem<AAttack> attackPool = null;
		bool isFound = AttackPoolForTypes.TryGetValue(attackType, out attackPool);
		
		if(isFound && attackPool != null)
		{
			return attackPool.Get();
		}
		
		return null;
	}
}
