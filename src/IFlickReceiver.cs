/*
 * Event-system handler told of a flick's object, start point, end point and direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IFlickReceiver : IEventSystemHandler
{
	void OnFlickReceive(GameObject obj, Vector2 startPos, Vector2 endPos, TouchManager.flickDir dir);
}
