/*
 * Serializable bundle of world-wide modifiers: relation and wait-time bonuses, lists of
 * ingredient, dish, command, goods and challenge-level IDs, and tuning values for customer flow
 * and behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sandbox
{
    [System.Serializable]
    public class WorldEffect
    {
        public int additionalRelationValue = 0;
        public int additionalWaitTime = 0;
        public List<int> popularIngredients = new List<int>();
        public List<int> popularDishes = new List<int>();
        public List<int> additionalInteractCmd = new List<int>();
        public List<int> availableIngredients = new List<int>();
        public List<int> additionalGoods = new List<int>();
        /// <summary>
        /// Defaults to 0.01 rather than zero, unlike the integer bonuses above.
        /// </summary>
        public float additionalCustomerFlow = 0.01f;
        public int customerSpecialBehaviorPossibilityThreshold = 20;
        public int customerIsTakeOutOrderPossibility = 10;
        public List<int> challengeLevels = new List<int>();
    }
}
