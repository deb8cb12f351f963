/*
 * Interface for objects whose Color can be read and replaced.
 */
using UnityEngine;

public interface IColoredElement {
  Color GetColor();
  void SetColor(Color p_color);
}
