namespace Zallaro.Serial.Lcus.Ykus
{
    /// <summary>
    /// YkusFactory treats close (0x00) as "no reply awaited" and reports received data only while
    /// the current command is above it.
    /// </summary>
    public enum LkusOrderEnum
    {
        /// <summary>
        /// 开锁
        /// </summary>
        open = 0x01,

        /// <summary>
        /// 关锁
        /// </summary>
        close = 0X00,

        /// <summary>
        /// 开锁反馈
        /// </summary>
        openCoupleBack = 0x03,

        /// <summary>
        /// 关锁反馈
        /// </summary>
        closeCoupleBack = 0X02,

        /// <summary>
        /// 否定终止命令
        /// </summary>
        negation = 0x04,

        /// <summary>
        /// 查询锁具状态指令
        /// </summary>
        selStatus = 0X05,


        /// <summary>
        /// 点动开锁
        /// </summary>
        inching = 0X06,

        OPEN_COUPLE_BACK = openCoupleBack,
        CLOSE_COUPLE_BACK = closeCoupleBack,
        KILLER_ALERT = negation
    }
}
