/*
 * A Marble-category condition with no members of its own, so it adds nothing to MarbleCondition.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class DidEnterInTrigger : MarbleCondition
{
}
