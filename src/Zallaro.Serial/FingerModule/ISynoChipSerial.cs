using Zallaro.Serial.FingerModule.Sy;
using System;
using System.Collections.Generic;

namespace Zallaro.Serial.FingerModule
{

    /// <summary>
    /// Command set for a fingerprint module reached over serial. K is the factory type that
    /// implementations send commands through. Every command returns void, so results reach callers
    /// only through callBack: curntComd names the command that was answered, and rs groups the
    /// returned bytes by SySignCode. Methods taking no arguments carry no parameters to the module.
    /// Their parameterised forms, where they exist, take ids and counts as 16-bit values, as in
    /// store, loadChar, deletChar and autoSearch. downChr sends a command frame by default; with
    /// another sign it carries fingerData instead.
    /// </summary>
    public interface ISynoChipSerial<K>
    {

        /// <summary>
        /// 运行环境属性
        /// </summary>
        K syFactory { get; set; }

        /// <summary>
        /// 工厂指令回调
        /// </summary>
        /// <param name="curntComd">当前指令</param>
        /// <param name="rs">返回的字节</param>
        void callBack(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs);

        //-----------------------------------------------基础指令-----------------------------------------

        /// <summary>
        /// 采集图像
        /// </summary>
        void genImg();





        /// <summary>
        /// 生成特征
        /// </summary>
        /// <param name="bufferId"></param>
        void img2Tz(byte bufferId);


        /// <summary>
        /// 精确比对两枚指纹特征
        /// 成功返回match值
        /// </summary>
        void match();

        /// <summary>
        /// 以bufferId缓冲区中的特征文件搜索整个或部分指纹库
        /// </summary>
        void search();


        /// <summary>
        /// 将bufferId1 bufferId2缓冲区中的特征文件合并特征模板存于bufferId1、bufferId2
        /// </summary>
        void regModel();


        /// <summary>
        /// 将bufferId1 bufferId2缓冲区中的特征文件合并存储到指定的指纹库中
        /// </summary>
        /// <param name="bufferId"></param>
        /// <param name="indexId"></param>
        void store(byte bufferId, UInt16 indexId);


        /// <summary>
        /// 读取FLASH数据库中的指定ID号指纹模板  （模板，合并/备注）指纹模板到模块缓冲区中
        /// </summary>
        /// <param name="bufferId"></param>
        /// <param name="indexId"></param>
        void loadChar(byte bufferId, UInt16 indexId);


        /// <summary>
        /// 将ImageBuffer 中的特征文件上传给上位机
        /// </summary>
        /// <param name="bufferId"></param>
        void upChar(byte bufferId);


        /// <summary>
        /// 将上位机的特征文件下载到模块 Flash 数据库中
        /// </summary>
        /// <param name="bufferId"></param>
        /// <param name="fingerData"></param>
        /// <param name="sign"></param>
        void downChr(byte bufferId, List<byte> fingerData, SySignCode sign = SySignCode.orderSign);

        /// <summary>
        /// 上传原始图像，返回原始图像
        /// </summary>
        void upImage();


        /// <summary>
        ///  如果模块处于接收数据包状态，则继续接收后续数据包;否则进入接收数据包状态，准备接收图像数据，计数器清零
        /// </summary>
        void downImage();


        /// <summary>
        /// 删除模块Flash数据库中指定 ID 号开始的N 个指纹模板;
        /// </summary>

        /// <param name="indexId"></param>
        void deletChar(UInt16 indexId, UInt16 count);

        /// <summary>
        /// 删除 Flash 数据库中所有指纹模板;
        /// </summary>
        void empty();



        /// <summary>
        /// 设置模块基本参数
        /// </summary>

        /// <param name="sysPara"></param>
        void setSysPara(List<byte> sysPara);

        /// <summary>
        /// 读取模块基本参数
        /// </summary>
        void readSysPara();


        /// <summary>
        /// 设置模块握手口令
        /// </summary>
        /// <param name="pwd"></param>
        void setPwd(uint pwd);


        /// <summary>
        /// 验证模块握手口令
        /// </summary>
        void vfyPwd();


        /// <summary>
        ///由模块生成一个随机数并返回
        /// </summary>
        void getRandomCode();


        /// <summary>
        /// 设置模块芯片地址
        /// </summary>
        void setAddr();

        /// <summary>
        /// 读系统信息页
        /// </summary>
        void readINFpage();


        /// <summary>
        ///激活指定的 UART 端口，关闭其他端口
        /// </summary>
        void portControl();



        /// <summary>
        ///向 FLASH Notepad 中指定页写入 32 个字节的用户信息;
        /// </summary>
        void writeNotepad();


        /// <summary>
        ///从 FLASH Notepad 中指定页读取 32 个字节的用户信息
        /// </summary>
        void readNotepad();


        /// <summary>
        /// 烧写内部32 字节OTP
        /// </summary>
        void burnCode();



        /// <summary>
        /// 以bufferId缓冲区中的特征文件搜索整个或部分指纹库,搜索指定范围快速搜索.
        /// 类似于search指令
        /// </summary>
        void highSpeedSearch();

        /// <summary>
        /// 读取指定模组指纹模板数目
        /// </summary>
        void templateNum();

        /// <summary>
        /// 自定义指令
        /// </summary>
        void userCommand();


        /// <summary>
        /// 读取有效模板
        /// </summary>
        void readConList();


        /// <summary>
        /// Declared without parameters; SyChipSerial sends it with a null payload.
        /// </summary>
        void getImageFree();




        /// <summary>
        /// 控制LED参数
        /// </summary>
        void cmdLEDControl();


        /// <summary>
        /// 取应答码
        /// </summary>
        void getEcho();


        /// <summary>
        /// 自动登录
        /// </summary>

        /// <param name="indexId"></param>
        /// <param name="num"></param>
        /// <param name="ctl_params"></param>
        void autoLogin(UInt16 indexId, byte num, UInt16 ctl_params);


        /// <summary>
        /// 自动搜指纹
        /// </summary>
        void autoSearch();

        /// <summary>
        /// 自动搜指纹
        /// </summary>
        void autoSearch(byte grades, UInt16 idNum, UInt16 param);


        /// <summary>
        /// 搜索成功后返回指令
        /// </summary>
        void searchResBack();

        /// <summary>
        /// 自动登录 稳定灯光
        /// </summary>
        void autoLoginStabLight();

        /// <summary>
        /// 搜索带有LED的控制状态
        /// </summary>
        void pSControlBLN();

        /// <summary>
        /// 搜索带有LED的控制状态
        /// </summary>
        void pSControlBLN(byte controlCode, byte startColor, byte endColor, byte count);


        /// <summary>
        /// 搜索带有LED的控制状态
        /// </summary>
        void autoSearchWithEcho(byte theWaitingTime, UInt16 startId, UInt16 num);

        /// <summary>
        /// FLASHLED灯带
        /// </summary>
        void flashLED();

        /// <summary>
        /// 中断执行命令
        /// </summary>
        void cancel();
    }
}
