/*
 * Turns a server activity message into an ordinary activity with display type 1, and builds one
 * item object for each condition in its parameter string. The full SetData copies every field and
 * converts the three times with Sdk.Tools.JavaTimeToUnityTime. The shorter SetData overwrites only
 * the progress and award strings. Both end in SetCondAndProgress, which pairs each "##"-separated
 * condition with the comma-separated progress and award values at the same position. The activity
 * type picks the item class, and items already in list_ActivityItem are updated in place by index
 * instead of being recreated.
 */
using System;
using System.Collections.Generic;

namespace Happy_BuYu.CustomActivity
{
    //开服冲榜活动、超级星期五活动等这类普通的活动
    public class CustomizeActivity_Ordinary : CustomizeActivity
    {
        public int mId = 0;
        public string mTitleName;
        public string mMainPic;
        public int mResetType;            //重置类型(1：不重置 2：每日重置 3：每周重置 4：每月重置 5：每年重置)
        /// <summary>
        /// A value of exactly "0" means there are no conditions: SetCondAndProgress then builds no
        /// items and returns true.
        /// </summary>
        public string mParam = "0";        //条件
        public string mProgress = String.Empty;      //玩家进度
        public string mGetAward = String.Empty;      //玩家奖励
        public int mGoNum;        //前往景数
        /// <summary>
        /// Filled by SetCondAndProgress, where entry i belongs to condition i; the full SetData
        /// creates it on its first call.
        /// </summary>
        public List<CustomizeActivityItemBase> list_ActivityItem = null;

        public CustomizeActivity_Ordinary()
        {
            mShowType = 1;
        }

        
        public bool SetData(CustomizeActivityNetSender.MsgActivityInfoResDef activityInfo)
        {
            mId = activityInfo.iId;
            mType = (BY_CustomizeActivityData.ActivityType)activityInfo.iType;
            mShowTime = Sdk.Tools.JavaTimeToUnityTime(activityInfo.lShowTime);
            mStartTime = Sdk.Tools.JavaTimeToUnityTime(activityInfo.lStartTime);
            mEndTime = Sdk.Tools.JavaTimeToUnityTime(activityInfo.lEndTime);
            mName = activityInfo.sName;
            mNote = activityInfo.sNote;

            //标题栏标志图标
            String[] titlePicarr = Sdk.Tools.splitStr(activityInfo.sTitlePic, "#", false);
            if (titlePicarr.Length > 1)
            {
                mTitlePic = titlePicarr[0];    //图标路径
                mTitleName = titlePicarr[1];    //图标对应的活动名称（自己拼接显示的图标）
            }
            else
            {
                mTitlePic = String.Empty;
                mTitleName = String.Empty;
            }

            mMainPic = activityInfo.sMainPic;
            mResetType = activityInfo.iResetType;
            mParam = activityInfo.sParam;
            mProgress = activityInfo.sProgress;
            mGetAward = activityInfo.sGetAward;
            mGoNum = activityInfo.iGoNum;

            // The list is kept across calls so a later SetData reuses the item objects it already
            // holds.
            if (list_ActivityItem == null)
            {
                list_ActivityItem = new List<CustomizeActivityItemBase>();
            }

            return SetCondAndProgress();
        }

        /// <summary>
        /// Works from the mParam stored by an earlier full SetData. Before that call mParam is
        /// still "0", so no items are built and the method returns true.
        /// </summary>
        public bool SetData(CustomizeActivityNetSender.MsgActivityInitInfoResDef msg)
        {

            mProgress = msg.sProgress;
            mGetAward = msg.sGetAward;

            return SetCondAndProgress();
        }


        //设置条件进度包括奖励领取情况
        public bool SetCondAndProgress()
        {
            if (!mParam.Equals("0"))
            {
                String[] paramArr = Sdk.Tools.splitStr(mParam, "##", false);

                int[] progressArr = null;
                int[] rewardArr = null;

                //还有初始化数据没请求时，所有项设为0.
                if (mProgress == null || mProgress.Equals(String.Empty))
                {
                    progressArr = new int[paramArr.Length];
                    rewardArr = new int[paramArr.Length];

                    for (int i = 0; i < paramArr.Length; i++)
                    {
                        progressArr[i] = 0;
                        rewardArr[i] = 0;
                    }
                }
                else //初始化数据到达时，进行解析设置
                {
                    // Example: mParam "a##b##c" needs three values on each side, such as progress
                    // "5,0,2" and awards "1,0,0"; a progress of "5,0" would fail the length check
                    // below.
                    progressArr = Sdk.Tools.splitStrToIntArr(mProgress, ",", false);
                    rewardArr = Sdk.Tools.splitStrToIntArr(mGetAward, ",", false);
                }


                if (paramArr != null)
                {
                    //进度数 和 参数数比较
                    if (progressArr.Length != paramArr.Length || rewardArr.Length != paramArr.Length)
                    {
                        CPrint.printError(mName + " ,type=" + (int)mType + ", 条件与进度或奖励不匹配");
                        return false;
                    }
                    // Only indexes below paramArr.Length are touched, so entries past that point
                    // from an earlier, longer parameter list stay in the list.
                    for (int i = 0; i < paramArr.Length; i++)
                    {
                        int reward = rewardArr[i];
                        int progress = progressArr[i];

                        // Lottery and exchange items get only the award value, while every other
                        // type also gets progress. An entry already at index i is cast to the
                        // class that this branch expects.
                        if (mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange)   //幸运抽奖
                        {
                            if (i < list_ActivityItem.Count)
                            {
                                ((CustomizeActivityItemLottery)list_ActivityItem[i]).SetData(paramArr[i], reward, i, this);
                            }
                            else
                            {
                                CustomizeActivityItemLottery item = new CustomizeActivityItemLottery(paramArr[i], reward, i, this);
                                list_ActivityItem.Add(item);
                            }
                        }
                        else if (mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift
                            || mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)  // 兑换礼包 和  宝瓶兑换限时道具
                        {
                            if (i < list_ActivityItem.Count)
                            {
                                ((CustomizeActivityItemExchange)list_ActivityItem[i]).SetData(paramArr[i], reward, i, this);
                            }
                            else
                            {
                                CustomizeActivityItemExchange item = new CustomizeActivityItemExchange(paramArr[i], reward, i, this);
                                list_ActivityItem.Add(item);
                            }
                        }
                        else
                        {
                            // Every activity type not matched above lands here and uses progress
                            // items.
                            if (i < list_ActivityItem.Count)
                            {
                                ((CustomizeActivityItemProgress)list_ActivityItem[i]).SetData(paramArr[i], progress, reward, i, this);
                            }
                            else
                            {
                                CustomizeActivityItemProgress item = new CustomizeActivityItemProgress(paramArr[i], progress, reward, i, this);
                                list_ActivityItem.Add(item);
                            }
                        }
                    }
                }
            }
            return true;
        }




    }



}
