/*
 * Each time the object is enabled it plays its particle system and emits one particle per point of
 * the current common collectable score; the float score is truncated, so 12.7 emits 12, and a
 * score of 0 returns before anything plays.
 */
using UnityEngine;

namespace Assets.GO_behaviors
{
    public class DropCoinsEffect : MonoBehaviour
    {
        [SerializeField]
        protected ParticleSystem ParticleEmmiter;

        protected void OnEnable()
        {
            float currentPlayerScore = ScoreManager.GetCurrentScoreByType(ScoreType.CommonCollectable);
            EmitCoins((int)currentPlayerScore);
        }

        private void EmitCoins(int currentPlayerScore)
        {
            if(currentPlayerScore == 0)
            {
                return;
            }
            ParticleEmmiter.Play();
            ParticleEmmiter.Emit(currentPlayerScore);
        }
    }
}
