/*
 * Each frame, turns the hinge motor on when the joint's whole absolute angle mod 360 lies between
 * 160 and 240 and it turns slower than motor speed, and off once it turns faster.
 */
using UnityEngine;

namespace UnityGame.App.UI
{
	public class DollPendulum : MonoBehaviour
	{

		void Start()
		{

		}

		void Update()
		{
			var h = GetComponent<HingeJoint2D>();

			// 反転されているとき
			if((int)Mathf.Abs(h.jointAngle)%360 > 160 && (int)Mathf.Abs(h.jointAngle)%360 < 240)
			{
				// モーターオフ場合
				if(!h.useMotor)
				{
					// 遅い場合、オンにする
					if(Mathf.Abs(h.jointSpeed) < h.motor.motorSpeed)
					{
						h.useMotor = true;
					}
				}
			}
			// モーターが入ってい場合
			if(h.useMotor)
			{
				// 速い場合、オフにする
				if(Mathf.Abs(h.jointSpeed) > h.motor.motorSpeed)
				{
					h.useMotor = false;
				}
			}

		}
	}

}
