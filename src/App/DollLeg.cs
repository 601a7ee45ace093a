/*
 * Configures one leg of a doll from the parent's leg-action stream: when the emitted LegType
 * matches this leg's _LegType, the hinge limits, motor speed and mass take the doll data's ForeLeg
 * values, otherwise its HideLeg values, with mirrored signs. Collisions play a footstep sound, and
 * trigger contacts push the other collider's tag into the parent's gimmick stream.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityGame.Utility;

namespace UnityGame.App
{

	public class DollLeg : ActionBase
	{
		[SerializeField]
		LegType _LegType;

		void Start()
		{
			HingeJoint2D hinge = GetComponent<HingeJoint2D>();
			Rigidbody2D rigid = GetComponent<Rigidbody2D>();
			// JointAngleLimits2D and JointMotor2D are structs, so both handlers edit these shared
			// copies and must assign them back to the hinge to apply them.
			JointAngleLimits2D limit = hinge.limits;
			JointMotor2D motor = hinge.motor;

			var stream = GetComponentInParent<IObservableAction>().OnActionLeg();
			var data = GetComponentInParent<IDeliveryDataDoll>().GetDataDoll();

			// 対象の時
			stream
				.Where(t=>t==_LegType) 
				.Subscribe(_=>
				{
					// 回転可能角度
					limit.min = -data.ForeLeg.Limit; // 回転制限
					limit.max = 20f; // 回転制限
					hinge.limits = limit;
					// モーター情報
					motor.motorSpeed = -data.ForeLeg.Speed; // 速度
					hinge.motor = motor;
					// 重さ
					rigid.mass = data.ForeLeg.Mass;
				});
			// 対象でない時
			stream
				.Where(t=>t!=_LegType) 
				.Subscribe(_=>
				{
					// 回転可能角度
					limit.min = -20f; // 回転制限
					limit.max = data.HideLeg.Limit; // 回転制限
					hinge.limits = limit;
					// モーター情報
					motor.motorSpeed = data.HideLeg.Speed; // 速度
					hinge.motor = motor;
					// 重さ
					rigid.mass = data.HideLeg.Mass;
				});
			// 足音
			this.OnCollisionEnter2DAsObservable()
				.Subscribe(_ => SoundManager.Instance?.PlaySe(SoundManager.Se.Footstep));
			// ジミック通知
			var streamGimmick = GetComponentInParent<IObservableAction>().OnGimmick();
			this.OnTriggerEnter2DAsObservable()
				.Subscribe(c => streamGimmick.OnNext(c.tag));
		}
	}
}
