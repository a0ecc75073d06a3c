// Files outside namespace Happy_BuYu (XmlConf.cs, GameExit.cs, AssetBundleUpdator.cs) name the global
// data namespace as "GlobalVO." the way the files inside Happy_BuYu do.
global using GlobalVO = Happy_BuYu.GlobalVO;
