/*
 * Interface exposing an int value through Get and registering Action<int> callbacks.
 */
using UnityEngine;
using System;

public interface IIntObservable {
	int Get();
	void addObserver(Action<int> act);
}
