/*
 * Declares an asset loader contract that takes scan modes, a load-event sink, an integer type and
 * a GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Resource
{
    public interface IAssetLoad
    {
        void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse);
        void SetLoadPerValueToTaget();
    }
}
