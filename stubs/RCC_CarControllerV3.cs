// Stand-in for RCC_CarControllerV3, the car controller of the vehicle-physics asset: no driving or
// physics, only the switch and the engine sounds, at full volume from the start. The host sets a truck's speed.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public AudioSource engineSoundIdle = new AudioSource();
    public AudioSource engineSoundOn = new AudioSource();
    public AudioSource engineSoundOff = new AudioSource();
}
