/*
 * Adds no members of its own; every field, event and method comes from NPCBehaviour.
 */
using UnityEngine;

public class NPCBehaviourMelee : NPCBehaviour
{
    #region Public Vars
    //---------------------------------------------------------------------------------------

    #endregion

    #region Private Vars
    //---------------------------------------------------------------------------------------

    #endregion
}
