/*
 * Fields of one pending special spawn, held by BY_FishTollGate until iCurDelayTime counts down.
 */
namespace Happy_BuYu.Game  {
	public class SpeCreateInfo  {
		public int iFishType;
        public int iMainID;
        public int iCreateFrame;
        public int iTrackOrScript;
        public uint iMultiFlag;
        public bool bCycle;
        public int iCurDelayTime;
        public int motherMainID;
    }
}
