/*
 * Stops further dispatch of a distributed message through the portal client inherited from
 * MMAPIBase, and reports false when no portal is available.
 */
namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
    /// <summary>
    /// 系统集成－消息总线系统接口
    /// 消费消息管理操作
    /// </summary>
    public class MessageManagement : MMAPIBase
    {
        public MessageManagement()
        {
        }


        public MessageManagement(string sMOMServer): base(sMOMServer)
        {

        }


        public MessageManagement(string sMOMServer, Common.CommunicationType communicationType)
            : base(sMOMServer, communicationType)
        {
        }

        /// <summary>
        /// 根据消息IB_MsgDistributed ID终止(不继续分发)消息的分发;
        /// </summary>
        /// <param name="msgId">IB_MsgDistributed ID</param>
        /// <returns>是否成功</returns>
        public bool TerminateMessageDispatch(string msgId)
        {
            // The message ID is passed unchanged to the portal's TerminateMessagePublish, and its
            // result is returned as the method's result.
            if (null != MOMsPortal)
            {
                return MOMsPortal.TerminateMessagePublish(msgId);
            }

            return false;
        }

    }
}
