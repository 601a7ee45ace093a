/*
 * Applies the doll's walking forces to this rigidbody, the centre of gravity, using the leg stream
 * and the DataDoll values found on its parents. Every leg event gives an impulse and starts a
 * countdown; once the countdown expires, a steady force is added at each physics step. Wind and
 * electric gimmicks add random extras. A tilt check on _Body clears isAct, which stops the leg
 * impulses, the steady force and the speed cap, and nothing here sets it back.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityGame.Utility;
using Random = UnityEngine.Random;

namespace UnityGame.App
{
    /// <summary>
    /// 人形の重心
    /// </summary>
    public class DollCoG : ActionBase
    {
        /// <summary>
        /// Mathf.Min caps only rightward speed; leftward speed is left as it is.
        /// </summary>
        private const float MaxVelocityX = 5f;

        [SerializeField] private Transform _Body = default;

        private void Start()
        {
            var rigid = GetComponent<Rigidbody2D>();
            IObservable<LegType> streamActLeg = transform.GetComponentInParent<IObservableAction>().OnActionLeg();
            DataDoll data = transform.GetComponentInParent<IDeliveryDataDoll>().GetDataDoll();

            bool isDidFirstStep = false;
            var timer = 0f;
            var isAct = true;
            bool isGimmickWind = false;

            streamActLeg.Where(_ => isAct).Subscribe(_ =>
            {
                // The first leg event uses TorqueFirst and ForceFirst. Later ones use the regular
                // impulses plus a random wind push while inside a Gimmick/Wind trigger.
                if (isDidFirstStep)
                {
                    var gimWindTorque = 0f;
                    Vector2 gimWindForce = Vector2.zero;
                    if (isGimmickWind)
                    {
                        gimWindTorque = Random.Range(data.GimmickWind.TorqueMin, data.GimmickWind.TorqueMax);
                        gimWindForce.x = Random.Range(data.GimmickWind.ForceMin.x, data.GimmickWind.ForceMax.x);
                        gimWindForce.y = Random.Range(data.GimmickWind.ForceMin.y, data.GimmickWind.ForceMax.y);
                    }
                    rigid.AddTorque(data.Body.TorqueImpulse + gimWindTorque, ForceMode2D.Impulse);
                    rigid.AddForce(data.Body.ForceImpulse + gimWindForce, ForceMode2D.Impulse);
                }
                else
                {
                    rigid.AddTorque(data.Body.TorqueFirst, ForceMode2D.Impulse);
                    rigid.AddForce(data.Body.ForceFirst, ForceMode2D.Impulse);
                    isDidFirstStep = true;
                }
                // Each step restarts the countdown, so the steady force pauses for SecUntilForce
                // seconds after every tap.
                timer = data.Body.SecUntilForce;
            });

            this.UpdateAsObservable().Where(_ => isAct).Subscribe(_ =>
            {
                timer -= Time.deltaTime;
            });

            this.FixedUpdateAsObservable().Where(_ => isAct).Subscribe(_ =>
            {
                // X方向の速度を制限
                rigid.velocity = new Vector2(Mathf.Min(rigid.velocity.x, MaxVelocityX), rigid.velocity.y);
            });

            // timer starts at 0, so isDidFirstStep is what holds the steady force back before the
            // first step. With no ForceMode2D given, these are continuous forces scaled by the
            // physics step.
            this.FixedUpdateAsObservable().Where(_ => isAct).Where(_ => isDidFirstStep).Where(_ => (timer <= 0f)).Subscribe(_ =>
            {
                rigid.AddTorque(data.Body.TorqueAlways);
                rigid.AddForce(data.Body.ForceAlways);
            });

            // 常時角度の不活性チェック
            this.FixedUpdateAsObservable().Where(_ => isAct).Where(_ => _Body.eulerAngles.z > data.Common.LimitHideAngle).Where(_ => _Body.eulerAngles.z < 180f).Subscribe(_ =>
            {
                isAct = false;
            });
            // Clockwise leans show up as z above 180: with LimitForeAngle 40, any z between 180
            // and 320 is a lean of more than 40 degrees and stops the doll.
            this.FixedUpdateAsObservable().Where(_ => isAct).Where(_ => _Body.eulerAngles.z > 180f).Where(_ => _Body.eulerAngles.z < (360 - data.Common.LimitForeAngle)).Subscribe(_ =>
            {
                isAct = false;
            });

            this.OnTriggerEnter2DAsObservable().Where(c => c.CompareTag("Gimmick/Wind")).Subscribe(_ =>
            {
                isGimmickWind = true;
            });
            this.OnTriggerExit2DAsObservable().Where(c => c.CompareTag("Gimmick/Wind")).Subscribe(_ =>
            {
                isGimmickWind = false;
            });

            var streamTriggerGimmick = transform.GetComponentInParent<IObservableAction>().OnGimmick();

            // This is not gated by isAct, so electric hits still push the doll after it has
            // stopped.
            streamTriggerGimmick.Where(tag => tag.Equals("Gimmick/Electric")).Subscribe(_ =>
            {
                rigid.AddTorque(Random.Range(data.GimmickElectric.TorqueMin, data.GimmickElectric.TorqueMax), ForceMode2D.Impulse);
                Vector2 force = Vector2.zero;
                force.x = Random.Range(data.GimmickElectric.ForceMin.x, data.GimmickElectric.ForceMax.x);
                force.y = Random.Range(data.GimmickElectric.ForceMin.y, data.GimmickElectric.ForceMax.y);
                rigid.AddForce(force, ForceMode2D.Impulse);

                SoundManager.Instance.PlaySe(SoundManager.Se.GimmickElectric);
            });
        }
    }
}
