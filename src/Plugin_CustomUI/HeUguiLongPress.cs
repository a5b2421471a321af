/*
 * Fires the callback once when a pointer stays down on this UI object for 0.8 seconds. Releasing
 * earlier cancels it, and each new press restarts the timer.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class HeUguiLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	const float LONG_PRESS = 0.8f;	// 長押しと判定する秒数

	Action _callback;
	bool _pressed;
	float _time;

	public void setLongPressCallback(Action callback)
	{
		_callback = callback;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_pressed = true;
		_time = 0f;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_pressed = false;
	}

	void Update()
	{
		if(!_pressed) return;

		_time += Time.deltaTime;
		if(_time < LONG_PRESS) return;

		// Clearing the flag before the callback keeps a held pointer from firing again on every
		// later frame.
		_pressed = false;
		if(_callback != null) _callback();
	}
}
