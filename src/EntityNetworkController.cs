/*
 * Sends an entity's combat actions to other clients over Photon RPCs and answers whether this
 * client owns or runs the entity. Awake caches the sibling PhotonView and EntityController, and
 * SetOwner can swap the view later. Each SendAction method first asks CanSendEvent, then calls an
 * RPC named after a receiving method, passing only plain values. Entity references become
 * PhotonView view IDs, or -1 when there is none. The damage, heal, SP, poise, stun and status
 * methods also flush outgoing commands right after their RPC.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(EntityController))]
public class EntityNetworkController : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake and read only by IsLocallyControlled, which null-checks it and its model
    /// info chain before use.
    /// </summary>
    private EntityController entityController;

    /// <summary>
    /// Null when the GameObject has no PhotonView and SetOwner was never called. The ownership
    /// properties then treat the entity as local and unsynced, and CanSendEvent refuses to send.
    /// </summary>
    public PhotonView PhotonView { get; private set; }
    /// <summary>
    /// True when this client should run the entity's logic. A scene object owned elsewhere still
    /// runs locally if its model info sets UseLocalAIOnNetwork. Every other case falls back to
    /// IsMine. Example: on a non-master client, a scene-view enemy with that flag true returns
    /// true, and with it false returns false.
    /// </summary>
    public bool IsLocallyControlled
    {
        get
        {
            if (!IsMine && entityController != null && entityController.ModelLoader != null && entityController.ModelLoader.ModelInfos != null && IsSceneObject)
            {
                return entityController.ModelLoader.ModelInfos.UseLocalAIOnNetwork;
            }

            return IsMine;
        }
    }
    public bool IsMine
    {
        get
        {
            // Any one condition is enough: no view, not connected, owned by this client, or a
            // scene view while this client is master. Offline play therefore counts as owning
            // everything.
            return PhotonView == null || !NetworkManager.IsConnected || PhotonView.isMine || (PhotonView.isSceneView && NetworkManager.IsMasterClient);
        }
    }
    public bool IsSceneObject
    {
        get
        {
            // A missing view counts as a scene object. With a null view IsMine is already true, so
            // IsLocallyControlled never reaches its model check in that case.
            return PhotonView == null || PhotonView.isSceneView;
        }
    }
    public bool IsSynced
    {
        get
        {
            // Only tests that a view exists, not whether the client is connected.
            return PhotonView != null;
        }
    }

    private void Awake()
    {
        // Leaves a view that is already assigned in place, and only looks one up on this
        // GameObject when none is set.
        if (PhotonView == null)
        {
            PhotonView = GetComponent<PhotonView>();
        }
        entityController = GetComponent<EntityController>();
    }

    /// <summary>
    /// Replaces the view used for both ownership checks and RPCs. Passing null makes the entity act
    /// as local and stop sending.
    /// </summary>
    public void SetOwner(PhotonView photonView)
    {
        PhotonView = photonView;
    }

    /// <summary>
    /// Narrower than IsMine: it also requires a view and a live connection. Offline or unsynced
    /// entities never send, even though IsMine returns true for them.
    /// </summary>
    private bool CanSendEvent()
    {
        if (PhotonView != null && NetworkManager.IsConnected)
        {
            if (PhotonView.isMine)
            {
                return true;
            }
            else if (PhotonView.isSceneView && NetworkManager.IsMasterClient)
            {
                return true;
            }
        }
        return false;
    }

    public void SendAction_Warp(Vector3 to, Vector3 forward)
    {
        // PhotonTargets.Others leaves out this client, so the named receiver never runs here
        // through this call.
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Warp", PhotonTargets.Others, to, forward);
    }
    public void SendAction_Dodge(Vector3 from, Vector3 to)
    {
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Dodge", PhotonTargets.Others, from, to);
    }

    public void SendAction_Guard(Vector3 from, Vector3 to)
    {
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Guard", PhotonTargets.Others, from, to);
    }

    public void SendAction_Attack(Vector3 from, Vector3 to, int attackIndex)
    {
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Attack", PhotonTargets.Others, from, to, attackIndex);
    }
    public void SendAction_Charge(Vector3 from, Vector3 to, int chargeLevel)
    {
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Charge", PhotonTargets.Others, from, to, chargeLevel);
    }

    /// <summary>
    /// Photon matches an RPC by name, so the receiving method must take two vectors and two ints in
    /// this same order.
    /// </summary>
    public void SendAction_Skill(Vector3 from, Vector3 to, int skillIndex, int skillAnimIndex)
    {
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Skill", PhotonTargets.Others, from, to, skillIndex, skillAnimIndex);
    }

    public void SendAction_Death(bool isSmash, Vector3 smashDirection)
    {
        // Death is the only action sent buffered. The server keeps the call, so clients that join
        // later still see the entity as dead.
        if (CanSendEvent())
            PhotonView.RPC("ReceiveAction_Death", PhotonTargets.OthersBuffered, isSmash, smashDirection);
    }

    public void SendAction_ReceiveDamage(EntityController from, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack)
    {
        if (CanSendEvent())
        {
            // -1 means no source view. It is sent when from is null, has no network controller, or
            // has no PhotonView.
            int fromViewID = -1;
            if (from != null && from.NetworkController != null && from.NetworkController.PhotonView != null)
            {
                fromViewID = from.NetworkController.PhotonView.viewID;
            }
            PhotonView.RPC("ReceiveAction_ReceiveDamage", PhotonTargets.Others, fromViewID, damage, isCriticalHit, isGuarded, isSmashAttack);
            // Pushes queued commands out immediately instead of waiting for the next regular send,
            // so the hit reaches others sooner.
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoDamage(int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            // Here the target view ID goes last, while ReceiveDamage sends the source ID first.
            // The order must match each receiver's parameters.
            PhotonView.RPC("ReceiveAction_DoDamage", PhotonTargets.Others, damage, isCriticalHit, isGuarded, isSmashAttack, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceiveHeal(EntityController from, int heal)
    {
        if (CanSendEvent())
        {
            int fromViewID = -1;
            if (from != null && from.NetworkController != null && from.NetworkController.PhotonView != null)
            {
                fromViewID = from.NetworkController.PhotonView.viewID;
            }
            PhotonView.RPC("ReceiveAction_ReceiveHeal", PhotonTargets.Others, fromViewID, heal);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoHeal(int heal, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            // Same pattern as DoDamage: the amount first, then the target's view ID, or -1 when
            // the target has no view.
            PhotonView.RPC("ReceiveAction_DoHeal", PhotonTargets.Others, heal, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceiveSPDamage(EntityController from, int spDamage)
    {
        if (CanSendEvent())
        {
            // Only the amount is sent. Receivers of this RPC get no source view ID, unlike
            // ReceiveDamage and ReceiveHeal.
            PhotonView.RPC("ReceiveAction_ReceiveSPDamage", PhotonTargets.Others, spDamage);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoSPDamage(int spDamage, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            // -1 is sent when the target is null or lacks a network controller or PhotonView.
            PhotonView.RPC("ReceiveAction_DoSPDamage", PhotonTargets.Others, spDamage, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceiveSPHeal(EntityController from, int spHeal)
    {
        if (CanSendEvent())
        {
            PhotonView.RPC("ReceiveAction_ReceiveSPHeal", PhotonTargets.Others, spHeal);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoSPHeal(int spHeal, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            PhotonView.RPC("ReceiveAction_DoSPHeal", PhotonTargets.Others, spHeal, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceivePoiseDamage(EntityController from, int poiseDamage)
    {
        if (CanSendEvent())
        {
            // Poise damage is sent and flushed the same way as SP damage, with only the amount as
            // argument.
            PhotonView.RPC("ReceiveAction_ReceivePoiseDamage", PhotonTargets.Others, poiseDamage);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoPoiseDamage(int poiseDamage, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            PhotonView.RPC("ReceiveAction_DoPoiseDamage", PhotonTargets.Others, poiseDamage, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceiveStun(EntityController from, EntityKnockbackController.KnockbackTypes stunType, Vector3 direction, float knockbackForce)
    {
        if (CanSendEvent())
        {
            // The knockback type goes out as its int value, so KnockbackTypes must have the same
            // numbering on every client.
            PhotonView.RPC("ReceiveAction_ReceiveStun", PhotonTargets.Others, (int)stunType, direction, knockbackForce);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoStun(EntityKnockbackController.KnockbackTypes stunType, Vector3 direction, float knockbackForce, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            // The stun type, direction and force come before the target view ID, and the receiving
            // method must use that order.
            PhotonView.RPC("ReceiveAction_DoStun", PhotonTargets.Others, (int)stunType, direction, knockbackForce, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    public void SendAction_ReceiveStatusChange(EntityController from, PassiveEffectData.PassiveEffects effectType, float effectTime, float tickTime, float effectValue)
    {
        if (CanSendEvent())
        {
            // The effect type is sent as an int. Effect time, tick time and value follow in that
            // fixed order as floats.
            PhotonView.RPC("ReceiveAction_ReceiveStatusChange", PhotonTargets.Others, (int)effectType, effectTime, tickTime, effectValue);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
    public void SendAction_DoStatusChange(PassiveEffectData.PassiveEffects effectType, float effectTime, float tickTime, float effectValue, EntityController target)
    {
        if (CanSendEvent())
        {
            int targetViewID = -1;
            if (target != null && target.NetworkController != null && target.NetworkController.PhotonView != null)
            {
                targetViewID = target.NetworkController.PhotonView.viewID;
            }
            // Adds the target view ID after the four effect values, in the same way as the other
            // Do methods.
            PhotonView.RPC("ReceiveAction_DoStatusChange", PhotonTargets.Others, (int)effectType, effectTime, tickTime, effectValue, targetViewID);
            PhotonNetwork.SendOutgoingCommands();
        }
    }
}
