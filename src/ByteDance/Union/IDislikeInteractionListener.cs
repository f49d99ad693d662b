using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 网盟删除回调接口
    /// </summary>
    public interface IDislikeInteractionListener
    {
        /// <summary>
        /// 用户选择不喜欢原因后，移除广告展示
        /// </summary>
        /// <param name="whyItemIndex">该广告读：WhyItemIndex </param>
        /// <param name="whyItemReason">请注意没有该选项时，返回值为空字符串！！(Android特有) </param>
        void OnSelected(int whyItemIndex, string whyItemReason);

        /// <summary>
        /// 点击取消触发该回调
        /// </summary>
        void OnCancel();
    }
}
