/*
 * Holds only a tunable springPower value, which defaults to 10.
 */
using UnityEngine;

public class SpringBehaviour : MonoBehaviour
{
	public int springPower = 10;
}
