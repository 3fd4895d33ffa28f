/*
 * Exposes the most recently awakened manager through a static instance, along with the configured
 * entity data assets and a public list of air entities.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRITRA
{
    public class AirEntityManager : MonoBehaviour
    {
        public static AirEntityManager instance;
        public AirEntityData[] airEntityDatas;

        [Tooltip("All AirEntities are added to this list in Awake and removed when OnDeath")]
        public List<AirEntity> airEntities = new List<AirEntity>();

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
        }
    }
}
