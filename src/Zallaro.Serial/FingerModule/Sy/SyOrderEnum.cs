/*
 * Defines the byte values of the fingerprint protocol: command codes, the packet identifier at
 * frame offset 6, confirmation codes, system register indexes, parameter codes and LED colours.
 * SyFactory.buildOrd writes a SyOrderEnum value as the byte after the length field and a
 * SySignCode value as the identifier, and handleReceived keys replies by the received identifier
 * cast to SySignCode. Many members are aliases that reuse an earlier value, adding names but no
 * codes.
 */
namespace Zallaro.Serial.FingerModule.Sy
{
    /// <summary>
    /// Values must fit in a byte because buildOrd casts them with (byte); sendQueue's 0xE1 is the
    /// largest.
    /// </summary>
    public enum SyOrderEnum
    {

        /// <summary>
        /// 采集图像
        /// </summary>
        GenImg = 0x01,

        /// <summary>
        /// 生成特征
        /// </summary> 
        Img2Tz = 0X02,


        /// <summary>
        /// 精确比对两枚指纹特征
        /// </summary>
        Match = 0x03,

        /// <summary>
        /// 以bufferId缓冲区中的特征文件搜索整个或部分指纹库
        /// </summary>
        Search = 0x04,

        /// <summary>
        /// 将bufferId1 bufferId2缓冲区中的特征文件合并特征模板存于bufferId1、bufferId2
        /// </summary>
        RegModel = 0x05,

        /// <summary>
        ///将缓冲区中的特征文件存储到指定的指纹库中
        /// </summary>
        Store = 0x06,

        /// <summary>
        ///读取FLASH数据库中的指定ID号指纹模板 (模板，合并/备注)指纹模板到模块缓冲区中
        /// </summary>
        LoadChar = 0x07,


        /// <summary>
        ///将ImageBuffer 中的特征文件上传给上位机
        /// </summary>
        upChar = 0x08,
        /// <summary>
        ///将上位机的特征文件下载到模块 Flash 数据库中
        /// </summary>
        DownChr = 0x09,

        /// <summary>
        ///上传原始图像
        /// </summary>
        UpImage = 0x0A,

        /// <summary>
        ///下载图像
        /// </summary>
        DownImage = 0x0B,

        /// <summary>
        ///删除模块Flash数据库中指定 ID 号开始的N 个指纹模板
        /// </summary>
        DeletChar = 0x0C,

        /// <summary>
        ///删除 Flash 数据库中所有指纹模板
        /// </summary>
        Empty = 0x0D,

        /// <summary>
        ///设置模块基本参数
        /// </summary>
        SetSysPara = 0x0E,


        /// <summary>
        ///读取模块基本参数
        /// </summary>
        ReadSysPara = 0x0F,


        /// <summary>
        ///设置模块握手口令
        /// </summary>
        SetPwd = 0x12,

        /// <summary>
        ///验证模块握手口令
        /// </summary>
        VfyPwd = 0x13,

        /// <summary>
        ///由模块生成一个随机数并返
        /// </summary>
        GetRandomCode = 0x14,


        /// <summary>
        ///设置模块芯片地址
        /// </summary>
        SetAddr = 0x15,

        /// <summary>
        ///读系统信息页
        /// </summary>
        ReadINFpage = 0x16,

        /// <summary>
        ///激活指定的 UART 端口，关闭其他端口
        /// </summary>
        PortControl = 0x17,

        /// <summary>
        ///向 FLASH Notepad 中指定页写入用户信息
        /// </summary>
        WriteNotepad = 0x18,

        /// <summary>
        ///从 FLASH Notepad 中指定页读取用户信息
        /// </summary>
        ReadNotepad = 0x19,

        /// <summary>
        ///烧写内部OTP
        /// </summary>
        BurnCode = 0x1A,



        /// <summary>
        ///快速搜索指纹库
        /// </summary>
        HighSpeedSearch = 0x1B,

        /// <summary>
        ///读取指纹模板数目
        /// </summary>
        TemplateNum = 0x1D,

        /// <summary>
        ///自定义指令
        /// </summary>
        UserCommand = 0x1E,

        /// <summary>
        ///读取有效模板
        /// </summary>
        ReadConList = 0x1F,


        /// <summary>
        /// Listed out of numeric order with its neighbours; the position in the enum body has no
        /// effect on the value sent.
        /// </summary>
        GetImageFree = 0x52,

        /// <summary>
        ///控制LED参数
        /// </summary>
        CmdLEDControl = 0x43,

        /// <summary>
        ///取应答码
        /// </summary>
        GetEcho = 0x53,

        /// <summary>
        ///自动登录
        /// </summary>
        AutoLogin = 0x31,

        /// <summary>
        ///自动搜指纹
        /// </summary>
        AutoSearch = 0x32,

        /// <summary>
        ///搜索成功后返回指令
        /// </summary>
        SearchResBack = 0x56,

        /// <summary>
        ///自动登录 稳定灯光
        /// </summary>
        AutoLoginStabLight = 0x57,

        /// <summary>
        ///LED灯控制
        /// </summary>
        PSControlBLN = 0x3C,

        /// <summary>
        ///自动搜指纹并返回应答
        /// </summary>
        AutoSearchWithEcho = 0x58,

        /// <summary>
        ///FLASHLED灯带
        /// </summary>
        FlashLED = 0x59,

        /// <summary>
        ///中断执行命令
        /// </summary>
        Cancel = 0x30,

        /// <summary>
        ///发送缓存队列的指令
        /// </summary>
        sendQueue = 0xE1,

        /// <summary>
        /// Distinct codes that fill gaps left by the members above: 0x10, 0x11, 0x1C and 0x33.
        /// </summary>
        三合一注册 = 0x10,
        三合一登录 = 0x11,
        GenBinImage = 0x1C,
        设备进入低功耗模式 = 0x33,

        /// <summary>
        /// From here on, each member equals an earlier one, so ToString on such a value may return
        /// any name sharing it, and two aliases of one value cannot both be case labels in a single
        /// switch.
        /// </summary>
        GetImage = GenImg, SCAN = GenImg, GetImg = GenImg, 录入图像 = GenImg, 生成图像 = GenImg,
        Generate = Img2Tz, 生成特征 = Img2Tz,
        CLENT_CMD_SEARCH = Search,
        Enroll = RegModel, 指纹登记 = RegModel, 无特征文件下的生成模板 = RegModel,
        CLENT_CMD_STORE_CHAR = Store, 增加用户 = Store, 无特征文件下的储存模板 = Store,
        CLENT_CMD_LOAD_CHAR = LoadChar, LoadCache = LoadChar, 储存模板 = LoadChar, 储存特征 = LoadChar,
        UpChar = upChar, CLENT_CMD_UP_CHAR = upChar, UploadCache = upChar, 上传特征 = upChar,
        Down = DownChr, CLENT_CMD_DOWN_CHAR = DownChr,
        Up = UpImage, CLENT_CMD_UP_IMG = UpImage,
        CLENT_CMD_DOWN_IMG = DownImage,
        DelChar = DeletChar, CLENT_CMD_DELET_CHAR = DeletChar, Delete = DeletChar, 删除模板 = DeletChar,
        CLENT_CMD_EMPTY_CHAR = Empty,
        FIRST_ACK = SetSysPara, RegParam = SetSysPara, 写系统寄存器 = SetSysPara,
        SysParam = ReadSysPara, 读系统参数 = ReadSysPara,
        口令验证 = VfyPwd,
        读取模块信息 = ReadINFpage,
        QUERY_CHAR_NUM = TemplateNum, 读有效模板个数 = TemplateNum,
        无特征文件下的生成特征 = GenBinImage,
        刷指纹 = GetImageFree, 无特征文件下的录入图像 = GetImageFree,
        生成图像带回显 = GetEcho,
        AutoLog = AutoLogin, AutoEnroll = AutoLogin, 自动注册 = AutoLogin, 自动注册指令 = AutoLogin,
        AutoIdentify = AutoSearch, 自动搜索 = AutoSearch, 自动登录指令 = AutoSearch,
        指纹登记带回显 = AutoLoginStabLight,
        指纹模块连接 = PSControlBLN,
        GetImgEcho = AutoSearchWithEcho, 自动登录 = AutoSearchWithEcho, 指纹自动登录带回显 = AutoSearchWithEcho,
        /// <summary>
        /// Equal to Cancel, so timerMethod's Cancel check also matches a command sent as
        /// CLENT_CMD_RESET.
        /// </summary>
        CLENT_CMD_RESET = Cancel,
    }
    /// <summary>
    /// Packet identifier: buildOrd writes it at offset 6 and adds it to the checksum; only
    /// orderSign also adds the command byte and one to the length.
    /// </summary>
    public enum SySignCode
    {
        orderSign = 0x01,
        dataSign = 0X02,
        /// <summary>
        /// handleReceived delivers a reply whose offset-6 byte is 0x07 under this key.
        /// </summary>
        responseSign = 0X07,
        endSign = 0X08,

        /// <summary>
        /// Shares its name with a SyOrderEnum alias but belongs to a different enum with a
        /// different value: 0x01 here and 0x09 there.
        /// </summary>
        CLENT_CMD_DOWN_CHAR = orderSign,
        DataPackage = dataSign, SLAVE_ACK_CONT_PACK = dataSign,
        Confirmation = responseSign, PkgConfirm = responseSign, 确认码 = responseSign, 响应状态 = responseSign, SLAVE_ACK_CMD = responseSign,
        FinalPkg = endSign, SLAVE_ACK_END_PACK = endSign
    }

    /// <summary>
    /// 系统寄存器序号
    /// </summary>
    public enum ChipParamEnum
    {
        /// <summary>
        /// Values 4, 5 and 6 match SySysNumerical.BaudRate, SafetyLevel and DataPackageLength,
        /// which count up from 1.
        /// </summary>
        波特率 = 4,
        安全等级 = 5,
        数据包大小 = 6
    }
    /// <summary>
    /// Members without an initializer count up from the one before, so ReceiveError is 1 and
    /// ReadOrWriteFlashError is 0x18.
    /// </summary>
    public enum SyConfirmationCode
    {
        OK = 0,
        ReceiveError,
        NoFingerprints,
        FailedToRecordFingerPrintImage,
        FailedToTooLightFingerPrintImage,
        FailedToTooVagueFingerPrintImage,

        UnableToGenerateFeatures,
        CharacteristicsOfTooLittle,
        FingerprintMismatch,
        NoPrints,
        MergerFailure,
        TheIndexOfBounds,

        TemplateReadingError,
        FailedToUploadFeatures,
        UnableToAcceptPacket,
        FailedToUploadImage,
        FailedToDeleteATemplate,
        EmptyTheFailure,
        CannotEnterLowPower,
        PasswordMistake,
        ResetFailed,
        NoValidImageInCache,
        OnlineUpgradeFailed,
        FingersAreNotMoving,

        ReadOrWriteFlashError,
        /// <summary>
        /// Pinned to 0x1A, so no member has the value 0x19.
        /// </summary>
        InvalidRegister = 0X1A,
        RegisterSettingError,
        TheNotepadPageNumberIsSpecifiedIncorrectly,
        /// <summary>
        /// Jumps to 0x1E, so FingerprintIsFull follows as 0x1F, while FailedToOperateThePort is set
        /// back to 0x1D.
        /// </summary>
        FailToRegister = 0X1E,
        FingerprintIsFull,
        FailedToOperateThePort = 0X1D,
        /// <summary>
        /// Counting restarts at 0x20, so the following members run up to SensorOperationFailure at
        /// 0x29 and ModuleInformationIsNotEmpty at 0x2A.
        /// </summary>
        AddressCodeError = 0X20,
        PleaseVerifyThePassword,
        fingerprintTemplate,
        AnEmptyTemplate,
        TheFingerprintBankIsEmpty,
        TheSettingOfInputTimesIsIncorrect,
        Overtime,
        FingerprintAlreadyExists,
        FeaturesAreAssociated,
        SensorOperationFailure,

        ModuleInformationIsNotEmpty,
        /// <summary>
        /// The explicit 0x2B equals what counting would give; the run then ends at IllegalData =
        /// 0x35.
        /// </summary>
        ModuleInformationIsEmpty = 0X2B,
        OTPOperationFails,
        KeyGenerationFailure,
        TheSecretKeyDoesNotExist,
        TheSecurityAlgorithmFailedProcedure,
        AlgorithmEncryptionAndDecryptionError,
        FunctionDoesNotMatchEncryptionLevel,
        TheKeyHasBeenLocked,

        SmallImageArea,
        ImageNotAvailable,
        IllegalData,
    }

    /// <summary>
    /// Counts up from 1, from RegistrationNumber at 1 through DetectionFakeFingerPrint at 8.
    /// </summary>
    public enum SySysNumerical
    {
        RegistrationNumber = 1,
        ImgFormat,
        RegisterLogicalRegister,
        BaudRate,
        SafetyLevel,
        DataPackageLength,
        EncryptionLevelRegister,
        DetectionFakeFingerPrint,
    }

    /// <summary>
    /// fingerprintDetection is 0 and AccessToImages is 1; FingerprintComparison jumps to 5.
    /// </summary>
    public enum parameterCode
    {
        fingerprintDetection,
        AccessToImages,
        FingerprintComparison = 0X05
    }

    /// <summary>
    /// Two-colour members put one single-colour value in each hex digit, so RandG 0x12 comes from R
    /// 1 and G 2; RandGandB uses 0xFF instead.
    /// </summary>
    public enum SyColorEnum
    {
        R = 0X01,
        G = 0X02,
        B = 0X03,
        W = 0X04,
        RandG = 0X12,
        RandB = 0X13,
        GandB = 0X23,
        RandGandB = 0XFF,
    }
}
