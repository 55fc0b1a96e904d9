/*
 * Enums for flow commands, DT commands, transfer result codes and DT statuses; this file only
 * declares them.
 */
namespace Obremex.Gather
{
    public enum FlowCmd { BaseInfo, Detach, Spider , Result};
    public enum DTCmd { Init, Detach, Spider};
    public enum TransferCmd {None, Success, NoSave, NoBizCode, NoToken, NoSupport, NoData,
        NoUrl,NoMatch,NoCookieString, OffLine, NoUser, NoScore, RobotPutData};
    public enum DTStatus{None, Success, Fail, NoParam};
}
