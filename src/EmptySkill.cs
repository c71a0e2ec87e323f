/*
 * A permanent skill whose Initialize, Enable and Disable are all empty, so calling them has no
 * effect.
 */
using UnityEngine;

public class EmptySkill : PermanentSkill
{
    public override void Initialize()
    {
          
    }

    public override void Enable()
    {
 
    }

    public override void Disable()
    {

    }
}
