/*
 * Serializable records for access-control devices and their doors. Each device holds its doors in
 * doorList, and generateDoorDic builds doorDic from that list so doors can be found by door
 * number. AccPerson extends UserInfo with a card number.
 */
using System;
using System.Collections.Generic;
using Landevia.Model.User;

namespace Landevia.Model.Acc
{
    [Serializable]
    public class AccDevVo
    {
        public string id;
        public string deviceName;
        public string deviceSn;
        public string devIp;
        public string devNetmask;
        public string regionId;
        public int onlineState;

        public string devPort;
        public string devVersion;
        public int doorType;
        public string devModel;
        public string devBrand;

        public List<AccDoorVo> doorList { get; set; }
        /// <summary>
        /// Only generateDoorDic fills this from doorList, so it is stale after doorList changes
        /// until that method runs again.
        /// </summary>
        public Dictionary<int, AccDoorVo> doorDic { get; set; }
        /// <summary>
        /// 生成门状态字典
        /// </summary>
        public void generateDoorDic()
        {
            doorDic = new Dictionary<int, AccDoorVo>();
            foreach (AccDoorVo vo in doorList)
            {
                // With duplicate door numbers the first door in the list wins; two entries with
                // doorNo 1 leave only the earlier one.
                if (!doorDic.ContainsKey(vo.doorNo))
                {
                    doorDic.Add(vo.doorNo, vo);
                }
            }
        }
    }

    [Serializable]
    public class AccDoorVo
    {
        public int doorNo { get; set; }
        public string doorName { get; set; }
    }

    public class AccPerson : UserInfo
    {
        public string cardNum { get; set; }
    }
}
