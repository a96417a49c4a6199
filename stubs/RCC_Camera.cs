// Stand-in for the car-controller package's camera: the game only turns it on and off.
using UnityEngine;

public class RCC_Camera : MonoBehaviour { }
