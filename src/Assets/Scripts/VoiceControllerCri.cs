/*
 * Declares VoiceController, an AudioSourceController that only forwards its GameObject.
 */
using UnityEngine;

public class VoiceController : AudioSourceController
{	
	public VoiceController (GameObject gameObject)
		: base (gameObject)
	{
	}		
}
