using UnityEngine;

/// <summary>
/// 很多按钮统一 抽出的 按钮接口
/// </summary>
public interface IUICtrlBtnHandler {

    /// <summary>
    /// 拖动开始
    /// </summary>
    void OnDragBtnStart();

    /// <summary>
    /// 每帧的拖动
    /// </summary>
    /// <param name="delta">Delta.</param>
    /// <param name="disSpeed">Dis speed.</param>
    void OnDragBtnMove(Vector3 delta, float disSpeed);

    /// <summary>
    /// Ons the drag button end.
    /// </summary>
    void OnDragBtnEnd();
        
    /// <summary>
    /// Ons the clicked.
    /// </summary>
    /// <param name="btn">Button.</param>
    void OnClicked(GameObject btn);
}
