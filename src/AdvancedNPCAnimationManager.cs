/// <summary>
/// Subclass of NPCAnimationManager whose Start and Update bodies are empty.
/// </summary>
public class AdvancedNPCAnimationManager : NPCAnimationManager
{
	private void Start()
	{        
	}

	private void Update()
    {                
    }	            
}
