using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Persistent map state, saved as JSON by the state serializer.
    /// </summary>
    public class GameState
    {
        public HeroTypes ActiveHero;
        public Vector3 ActiveHeroPosition;
        public bool IsDurty;
        public string LastLaunchedVersion;
        public int MapEnteringsCounter;
        public List<string> VisitedAttractions;
    }
}
