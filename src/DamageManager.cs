using UnityEngine;
#if !NETFX_CORE
using System;
#endif

public class DamageManager : SimpleSingleton<DamageManager>
{
    const int MAX_CRIT_RATE = 1000;

    static readonly float[,] AttributMatrix = new float[5,5] { {1f, 1.33f, 0.66f, 1f, 1f},
        {0.66f, 1f, 1.33f, 1f, 1f},
        {1.33f, 0.66f, 1f, 1f, 1f},
        {1f, 1f, 1f, 1f, 1.33f},
        {1f, 1f, 1f, 1.33f, 1f}
    };

    public struct DamageResult
    {
        public int damageDone;
        public bool isCritical;
        public bool isGuarded;
        public bool isDead;
    }

    public DamageManager ( ) : base ( ) { }

    bool isCritical ( EntityController from )
    {
        if ( from != null && from.CharacteristicsController != null && UnityEngine.Random.Range ( 0f, 1f ) <= ( from.CharacteristicsController.CRIT_RATE / (float)MAX_CRIT_RATE ) ) return true;
        return false;
    }

    float GetAttributFactor ( EntityController from, EntityController target )
    {
        float attributFactor = 1;
        if ( from != null && target != null )
        {
            int fromIndex = from.ModelCharacter.element_id - 1;
            int targetIndex = target.ModelCharacter.element_id - 1;
            if ( fromIndex >= 0 && fromIndex < AttributMatrix.GetLength ( 0 ) && targetIndex >= 0 && targetIndex < AttributMatrix.GetLength ( 1 ) )
            {
                attributFactor = AttributMatrix[ fromIndex, targetIndex ];
            }
        }
        return attributFactor;
    }

    float GenerateBasicDamage ( EntityController from, EntityController target, float damageFactor, bool isCriticalHit )
    {
        if ( from == null || from.CharacteristicsController == null ) return 1f;

        int def = target.CharacteristicsController.DEF;
        def = Mathf.Max( def, 1 );

        float atk = from.CharacteristicsController.ATK;
        atk *= damageFactor;
        if ( isCriticalHit )
        {
            atk *= 1.5f;
        }

        float damage = 0f;
        float cst = 0.65f;
        float p1 = 1.5f;
        float p2 = (float) def / ( atk * 4 );
        p2 = 1f - p2;
        p2 = Mathf.Max(p2, 0.1f);
        float p3 = atk/( def * 2);
        p3 = Mathf.Min(p3, 1f);
        
        float inter = ( atk * cst * p1 ) / 10f;
        damage = inter * p2 * p3;

        return damage;
    }

    float GetKillerRatio ( EntityController from, EntityController target )
    {
        float finalKillerRatio = 1f;
        if ( from != null && from.CharacteristicsController != null )
        {
            float ratio_Base = from.CharacteristicsController.KillerRatio;
            float ratio_element = from.CharacteristicsController.GetKillerRatioForElement ( target.Element );
            float ratio_Type = from.CharacteristicsController.GetKillerRatioForType ( target.Type );

            finalKillerRatio = ratio_Base * ratio_element * ratio_Type;
        }
        return finalKillerRatio;
    }

    float GetResistanceRatio ( EntityController from, EntityController target )
    {
        float finalResistRatio = 1f;
        if ( from != null && target.CharacteristicsController != null )
        {
            float ratio_Base = target.CharacteristicsController.ResistanceRatio;
            float ratio_element = target.CharacteristicsController.GetResistanceRatioForElement ( from.Element );
            float ratio_Type = target.CharacteristicsController.GetResistanceRatioForType ( from.Type );

            return ratio_Base * ratio_element * ratio_Type;
        }
        return finalResistRatio;
    }

    bool ShouldSendAsActor ( EntityController from, EntityController target )
    {
        if ( from.NetworkController.IsMine && from.NetworkController.IsSynced             // Both agents are my own synced instances
             && !from.NetworkController.IsSceneObject && target.NetworkController.IsSynced )
            // The network actors are not scene instances, so they're runtime instances
            // and deterministic sync over time.
            return true;

        if ( from.NetworkController.IsMine && from.NetworkController.IsSynced             // Both agents are networked scene instances, here the
             && from.NetworkController.IsSceneObject && target.NetworkController.IsSynced // sender takes over the responsibility, because the network agent
             && target.NetworkController.IsSceneObject )                                   // might not know the identity of a local agent
            return true;

        return false;
    }

    bool ShouldSendAsTarget ( EntityController from, EntityController target )
    {
        if ( !from.NetworkController.IsSynced && target.NetworkController.IsMine && target.NetworkController.IsSynced ) // Only the target agent is networked and mine.
            return true;

        if ( from.NetworkController.IsSynced && from.NetworkController.IsSceneObject          // Both agents are networked instances, but the 
             && target.NetworkController.IsMine && target.NetworkController.IsSynced )        // target is locally running because it's a scene instance
            return true;
        return false;
    }

    bool HasAuthority ( EntityController from, EntityController to )
    {
        if ( !NetworkManager.IsConnected )
            return true;
        return ShouldSendAsActor ( from, to ) || ShouldSendAsTarget ( from, to );
    }

    void SendDamageOverNetwork ( EntityController from, EntityController target, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoDamage ( damage, isCriticalHit, isGuarded, isSmashAttack, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveDamage ( from, damage, isCriticalHit, isGuarded, isSmashAttack );
    }

    void SendHealOverNetwork ( EntityController from, EntityController target, int damage )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoHeal ( damage, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveHeal ( from, damage );
    }

    void SendSPDamageOverNetwork ( EntityController from, EntityController target, int spDamage )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoSPDamage ( spDamage, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveSPDamage ( from, spDamage );
    }

    void SendSPHealOverNetwork ( EntityController from, EntityController target, int spHeal )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoSPHeal ( spHeal, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveSPHeal ( from, spHeal );
    }

    void SendPoiseDamageOverNetwork ( EntityController from, EntityController target, int poiseDMG )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoPoiseDamage ( poiseDMG, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceivePoiseDamage ( from, poiseDMG );
    }

    void SendKnockbackOverNetwork ( EntityController from, EntityController target, EntityKnockbackController.KnockbackTypes stunType, Vector3 toEnemy, float knockBackForce )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoStun ( stunType, toEnemy, knockBackForce, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveStun ( from, stunType, toEnemy, knockBackForce );
    }

    void SendStatusEffectOverNetwork ( EntityController from, EntityController target, PassiveEffectData.PassiveEffects effect, float effectTime, float tickTime, float effectValue )
    {
        if ( ShouldSendAsActor ( from, target ) )
            from.NetworkController.SendAction_DoStatusChange ( effect, effectTime, tickTime, effectValue, target );
        else if ( ShouldSendAsTarget ( from, target ) )
            target.NetworkController.SendAction_ReceiveStatusChange ( from, effect, effectTime, tickTime, effectValue );
    }

    public void DoDamageAbsolute ( EntityController from, EntityController target, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack )
    {
        if ( from != null && target != null && !target.DeathController.IsDead && HasAuthority ( from, target ) )
        {
            if ( isGuarded ) { damage = 0; }

            SendDamageOverNetwork ( from, target, damage, isCriticalHit, isGuarded, isSmashAttack );

            target.CharacteristicsController.SubHP ( from, damage, isCriticalHit, isGuarded, isSmashAttack );
            if ( from.CharacteristicsController != null )
            {
                from.CharacteristicsController.OnDoDirectDamage ( damage );
            }
        }
    }

    public DamageResult DoDamageAbsolute ( EntityController from, EntityController target, int damage )
    {
        DamageResult result = new DamageResult();

        bool guarded = false;
        if ( target != null && target.CharacteristicsController != null )
        {
            guarded = target.CharacteristicsController.IsInGuard;
        }
        result.isGuarded = guarded;
        result.damageDone = guarded ? 0 : damage;
        DoDamageAbsolute ( from, target, damage, false, guarded, false );
        result.isDead = target != null && target.DeathController.IsDead;
        return result;
    }

    public DamageResult DoDamage ( EntityController from, EntityController target, float damageFactor, bool isSmashAttack )
    {
        DamageResult result = new DamageResult();

        if ( target != null && !target.DeathController.IsDead )
        {
            // Damage Calculation
            bool isCriticalHit = isCritical ( from );

            float basicDamage = GenerateBasicDamage(from, target, damageFactor, isCriticalHit);

            // Attribut Factor
            /// * Element factors
            float elementFactor = GetAttributFactor ( from, target );
            basicDamage *= elementFactor;
            basicDamage = Mathf.Max( basicDamage, 0f );

            basicDamage *= UnityEngine.Random.Range(0.95f, 1.05f);
            basicDamage = Mathf.Max( basicDamage, 0f );

            /// * Killer factors
            float killerRatio = GetKillerRatio ( from, target );
            basicDamage *= killerRatio;
            basicDamage = Mathf.Max( basicDamage, 1f );

            /// * Resitance factors
            float resistanceRatio = GetResistanceRatio ( from, target );
            basicDamage *= (1 + ( 1 - resistanceRatio) );
            basicDamage = Mathf.Max( basicDamage, 1f );

            // * Skill Bonus/Malus
            // Buff/Debuff
            if ( from != null && from.CharacteristicsController != null && from.CharacteristicsController.IsInSkillExecution )
            {
                float skillFactor = from.CharacteristicsController.factor_SkillDamage;
                basicDamage *= skillFactor;
                basicDamage = Mathf.Max( basicDamage, 1f );
            }

            // FLOOR FIRST
            int damage = Mathf.FloorToInt( basicDamage );

            damage = Mathf.Max( damage, 1 );

            // Guard
            bool isGuarded = target.CharacteristicsController.IsInGuard;
            if ( isGuarded ) { damage = 0; }


            result.damageDone = damage;
            result.isCritical = isCriticalHit;
            result.isGuarded = isGuarded;
            DoDamageAbsolute ( from, target, damage, isCriticalHit, isGuarded, isSmashAttack );
            result.isDead = target.DeathController.IsDead;
        }

        return result;
    }

    public void DoHeal ( EntityController from, EntityController target, int heal )
    {
        if ( target != null && !target.DeathController.IsDead && HasAuthority ( from, target ) )
        {
            float healf = heal;

            // Entities Bonus
            float factor_Target = target.CharacteristicsController.factor_Heal;

            healf *= factor_Target;

            // Skill Bonus/Malus
            // Buff/Debuff
            if ( from != null && from.CharacteristicsController != null && from.CharacteristicsController.IsInSkillExecution )
            {
                float skillFactor = from.CharacteristicsController.factor_SkillHeal;
                healf *= skillFactor;
            }

            int healFinal = Mathf.FloorToInt ( healf );

            SendHealOverNetwork ( from, target, healFinal );
            target.CharacteristicsController.AddHP ( healFinal );
        }
    }

    public void DoSPDamage ( EntityController from, EntityController target, int spDamage )
    {
        if ( target != null && !target.DeathController.IsDead && HasAuthority ( from, target ) )
        {
            if ( target.PassiveController != null && target.PassiveController.HasPassiveResist ( PassiveEffectData.PassiveEffects.PassiveResist_SPDamage ) )
            {
                // Break Passive Activation
                return;
            }

            SendSPDamageOverNetwork ( from, target, spDamage );
            target.CharacteristicsController.SubSP ( spDamage );
        }
    }

    public void DoSPHeal ( EntityController from, EntityController target, int spHeal )
    {
        if ( target != null && !target.DeathController.IsDead && HasAuthority ( from, target ) )
        {
            SendSPHealOverNetwork ( from, target, spHeal );
            target.CharacteristicsController.AddSP ( spHeal );
        }
    }

    public void DoKnockback ( EntityController from, EntityController target, int subPoise, float knockBackForce )
    {
        if ( from != null && target != null && HasAuthority ( from, target ) )
        {
            if ( target.CharacteristicsController.IsInGuard ) { return; }

            target.CharacteristicsController.SubPOISE ( subPoise );
            if ( target.CharacteristicsController.CurrPOISE <= 0 )
            {
                Vector3 toEnemy = target.LocalTransform.position - from.LocalTransform.position;

                float weight = target.CharacteristicsController.Weight;
                knockBackForce = Mathf.Max ( 0 , knockBackForce / weight );

                EntityKnockbackController.KnockbackTypes stunTypeReceived = target.KnockbackController.DoKnockback ( toEnemy, knockBackForce );

                if ( stunTypeReceived != EntityKnockbackController.KnockbackTypes.None )
                    SendKnockbackOverNetwork ( from, target, stunTypeReceived, toEnemy, knockBackForce );
            }
            else
            {
                SendPoiseDamageOverNetwork ( from, target, subPoise );
            }
        }
    }

    public void DoStatusEffect ( EntityController from, EntityController target, PassiveEffectData.PassiveEffects effect, float effectTime, float tickTime, float effectValue )
    {
        if ( from != null && target != null && target.IsValid ( true ) && target.PassiveController != null && HasAuthority ( from, target ) )
        {
            if ( from.CharacteristicsController != null && from.CharacteristicsController.IsInSkillExecution )
            {
                // Passive Skill Bonus/Malus Receiption
                float factor = from.CharacteristicsController.factor_SkillEffectTime;
                effectTime *= factor;
            }

            SendStatusEffectOverNetwork ( from, target, effect, effectTime, tickTime, effectValue );
            target.PassiveController.LaunchPassiveEffect ( effect, effectTime, tickTime, effectValue );
        }
    }
    
    public PlayerDeck DoCharacterSwitch(EntityController from, EntityController target)
    {
        PlayerDeck switchedDeck = null;

        if ( target.Container.Faction == AEntityContainer.Factions.Heroes )
        {
            if ( HasAuthority ( from, target ) )
            {
                bool cannotSwitch = target.PassiveController.HasPassiveResist(PassiveEffectData.PassiveEffects.ForcedSwitch);
                if(cannotSwitch) return null; 

                for ( int i = 0; i < SimpleSingleton<PlayerManager>.GetInstance.LocalDecks.Count; ++i )
                {
                    if ( SimpleSingleton<PlayerManager>.GetInstance.LocalDecks[ i ].Players.Contains ( target.Container ) )
                    {
                        switchedDeck = SimpleSingleton<PlayerManager>.GetInstance.LocalDecks[ i ];
                        SimpleSingleton<PlayerManager>.GetInstance.LocalDecks[ i ].SwitchToNextPlayer ( true );
                        break;
                    }
                }
            }
        }

        return switchedDeck;
    }
}
