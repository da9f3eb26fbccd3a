/*
 * Base for level conditions; it adds only the Marble-LD category name.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public abstract class MarbleLDCondition : ConditionTask
{
    public const string CategoryName = "Marble-LD";
}
