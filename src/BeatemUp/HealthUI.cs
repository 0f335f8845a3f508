using UnityEngine;
using UnityEngine.UI;

namespace BeatemUp
{
    /// <summary>
    /// An enemy's health bar: the image is filled by health / maxHealth.
    /// </summary>
    public class HealthUI : MonoBehaviour
    {
        [Header("Health bar")]
        public Image HealthBar;

        public void SetHealth(float health, float maxHealth)
        {
            HealthBar.fillAmount = health / maxHealth;
        }
    }
}
