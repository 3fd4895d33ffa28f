/*
 * Scene hub for the game scene. Awake publishes itself and several managers as static instances,
 * rebuilds the saved world in a fixed order (grid buttons, research, decks, buildings, a navmesh
 * bake, characters), then points the camera at the player. Each frame, Update checks the autosave
 * timer, advances research, handles shortcut keys while no input field has focus, and refreshes
 * the distance label. Camera switching keeps one Cinemachine virtual camera active at a time. The
 * static helpers compare distances by their squares, read an index from an object name and resize
 * a set of child objects.
 */
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

// 用于场景工具箱：管理游戏场景中的各种管理器和工具
public class SBToolbox : MonoBehaviour
{
    // 单例实例
    public static SBToolbox instance;

    // 静态属性，判断是否为主机或单人模式
    public static bool IsMasterOrSinglePlayer = true;

    // 各种组件引用
    public BuildingManager bm; // 建筑管理器
    public PlayerScript player; // 玩家控制脚本
    public UIManager uiManager; // UI管理器
    public ResearchManager researchManager; // 研究管理器
    public CharacterManager characterManager; // 角色管理器
    public ObjectivesManager objectivesManager; // 任务管理器
    public InputFieldManager inputFieldManager; // 输入框管理器
    public TakeCardButton takeCardBtn; // 领取卡片按钮
    public MouseOrbitImproved mouseOrbitImproved; // 相机控制脚本
    public Inventory inventory; // 玩家物品栏
    public Sun sun; // 太阳组件
    public TMP_Text bridgeCountText; // 显示路程的文本
    public TransitionsPlus.TransitionAnimator transition; // 场景过渡动画

    // 状态标志
    public bool hasStarted;
    public int currentCamIndex { get; private set; } // 当前相机索引

    // 常量定义
    public const float HAPPINESS_RESTORED_AT_HAPPYPLACES = 20f; // 快乐地点恢复的幸福感


    void Awake()
    {
        try
        {
			// Assigned first, so code reached from the steps below can find these singletons.
			instance = this;
            Inventory.instance = inventory;
            UIManager.instance = uiManager;
            BuildingManager.instance = bm;
            // This runs only when no game was loaded beforehand; a blank Game still lets the scene
            // build.
            if (Game.current == null)
            {
                Debug.LogError("Toolbox:Game.current null. Did you enter play mode from Cutscene?\nCreating new game.");
                Game.current = new Game();
            }

            bm.buildingPlacer.InstantiateGridBtns();
            researchManager.Initialize();
            bm.AssignWorldDecks();
            bm.LoadBuildings();

            // Baked after the buildings load, so their geometry can be part of the mesh, and
            // before the characters are loaded.
            characterManager.navMeshSurface.BuildNavMesh();

            characterManager.LoadCharacters();
            mouseOrbitImproved.followTarget.position = player.rb.position; // 相机跟随玩家刚性体位置
        }
        catch (System.Exception e)
        {
            // 调用报告错误弹窗
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
            // An exception stops the remaining setup steps; the popup and the log are the only
            // handling.
            Debug.LogError(e, gameObject);
        }
    }

    // 重置相机到默认索引0
    void ResetCamera()
    {
        // Black bars are off, so the third argument has no effect and the canvas state is left
        // unchanged.
        setCamera(0, false, true);
    }

    // 设置当前相机和黑边
    public void setCamera(int index, bool showBlackBars, bool allowClicksToDisableBlackBars = true)
    {
        currentCamIndex = index;

        // 启用当前相机，禁用其他所有相机
        for (int i = 0; i < vcams.Length; i++)
        {
            // Exactly one camera stays on; an index outside the array turns them all off.
            vcams[i].gameObject.SetActive(index == i);
        }

        // 如果有黑边，显示它们
        if (showBlackBars)
        {
            CanvasGlobal.instance.letterbox.showBlackBars(allowClicksToDisableBlackBars);
            // The canvas is updated only on this path. For example, setCamera(2, true) shows the
            // bars and enables the canvas, while index 0 would disable it.
            UpdateCanvasEnabled();
        }
    }
    public CinemachineVirtualCamera[] vcams;
    // 根据当前相机索引更新画布是否启用
    void UpdateCanvasEnabled()
    {
        // 如果当前相机不是索引0，则启用画布
        UIManager.instance.canvas.enabled = currentCamIndex != 0;
    }

    public GameObject vcamEditor; // 编辑器相机（未用）

    void Start()
    {
        MusicPlayer.instance.PlayDefaultMusicTrack();
        if (!Application.isEditor) // 如果在编辑器外运行
        {
            // Instantiated only in builds; in the editor the scene starts without it.
            Instantiate(transition); // 实例化过渡动画
        }
        CanvasGlobal.instance.transition.gameObject.SetActive(false); // 禁用全局过渡
        hasStarted = true;
    }

    // 计算两个位置之间的平方距离
    public static float GetDistanceSquared(Vector3 pos1, Vector3 pos2)
    {
        return (pos1 - pos2).sqrMagnitude;
    }

    // 检查两个位置是否在指定距离阈值内（使用平方避免开方计算）
    public static bool checkIfNearby(Vector3 pos1, Vector3 pos2, float distThreshold)
    {
        var distSqrd = (pos1 - pos2).sqrMagnitude;
        var distThresholdSqrd = distThreshold * distThreshold;
        // The comparison is strict: points (0,0,0) and (3,4,0) with threshold 5 give 25 < 25,
        // which is false.
        return distSqrd < distThresholdSqrd;
    }
    /// <summary>
    /// Measured on the level-load clock and starting at zero. With a 300-second interval, saves
    /// fire at 300, 600 and so on after the scene loads.
    /// </summary>
    float timeLastAutosaved;
    void HandleAutosave()
    {
        // 自动保存逻辑：如果时间超过设置间隔，则自动保存
        if (Time.timeSinceLevelLoad - timeLastAutosaved >= SaveLoad.settings.AutosaveInterval)
        {
            MessageScript.instance.DisplayMessageWithKey("Autosaving...", "", 2f); // 显示自动保存消息
            timeLastAutosaved = Time.timeSinceLevelLoad; // 更新上次保存时间
            SaveGame.DoSaveOperations(false); // 执行保存操作
            SaveLoad.Autosave(); // 调用自动保存方法
        }
    }
    void Update()
    {
        HandleAutosave(); // 每帧检查自动保存

        if (researchManager) // 如果研究管理器存在，更新研究逻辑
        {
            researchManager.manualUpdate();
        }

        // 处理输入：只有在没有输入字段激活时才响应按键
        if (!inputFieldManager.isTypingInInputField)
        {
            if (Input.GetKeyDown(KeyCode.Semicolon)) // 按分号键切换卡片UI
            {
                // Cards open only when the take-card button is showing and at least one card is
                // held.
                if (takeCardBtn.gameObject.activeSelf && takeCardBtn.cards > 0)
                {
                    UIManager.instance.cardUIContainer.Toggle();
                }
            }

            if (Input.GetKeyDown(KeyCode.T)) // 按 T 切换研究面板
            {
                researchManager.Toggle();
            }
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeKey) && BuildingManager.instance.selectedBuilding != null) { BuildingManager.instance.selectedBuilding.TryToUpgrade(); } // 升级建筑
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeKey2) && BuildingManager.instance.selectedBuilding != null) { BuildingManager.instance.selectedBuilding.TryToUpgradeB(); } // 升级建筑B
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.moveKey)) { BuildingManager.instance.buildingPlacer.Move(); } // 移动建筑

            // 建筑循环查看（如果面板打开）
            if (UIManager.instance.infoPanel.isOpen)
            {
                if (Input.GetKeyDown(KeyCode.Comma)) { UIManager.instance.infoPanel.CycleThroughBuildings(true); } // 上一个建筑
                if (Input.GetKeyDown(KeyCode.Period)) { UIManager.instance.infoPanel.CycleThroughBuildings(false); } // 下一个建筑
            }

            if (Input.GetKeyDown(SaveLoad.shortcutKeys.deleteKey)) // 删除建筑
            {
                if (bm.selectedBuilding != null)
                {
                    bm.buildingPlacer.deleteBuilding(bm.selectedBuilding);
                }
            }
            // Only the first open item in this chain handles the key. The esc panel toggles only
            // when nothing was closed or deselected.
            if (Input.GetKeyDown(SaveLoad.shortcutKeys.cancel)) // 取消操作，链式条件检查
            {
                if (BuildingCycleLookAt.instance && BuildingCycleLookAt.instance.isLookingAtBuilding)
                {
                    BuildingCycleLookAt.instance.HideBuildingVcam();
                }
                else if (currentCamIndex != 0)
                {
                    ResetCamera();
                }
                else if (researchManager.researchCompletePanelIsOpen)
                {
                    researchManager.CloseResearchCompletePanel();
                }
                else if (researchManager.researchPanel != null && researchManager.researchPanel.isOpen)
                {
                    researchManager.researchPanel.close();
                }
                else if (CanvasGlobal.instance.savefileManager.isOpen)
                {
                    CanvasGlobal.instance.savefileManager.Close();
                }
                else if (CanvasGlobal.instance.settingsPanel.isOpenAndActiveInHierarchy)
                {
                    CanvasGlobal.instance.settingsPanel.Toggle();
                }
                else if (!DeselectEverything()) // 如果没有可取消选择的内容
                {
                    CanvasGlobal.instance.escPanel.Toggle();
                }

            }

            if (Input.GetKeyDown(KeyCode.B)) // 建造新建筑
            {
                // Random.Range with ints excludes the upper bound, so with five building datas
                // this picks 1 to 5 and never 0.
                bm.buildingPlacer.BuildNew((BuildingType)Random.Range(1, bm.buildingDatas.Length + 1));
            }
        }

        // 更新距离文本
        bridgeCountText.text = Game.current.distance.ToString() + "m";
    }

    // 取消选择所有，如果全没有则关闭建筑模式
    public bool DeselectEverything()
    {
        // Returns true when it deselected a building or left building mode, and does at most one
        // of the two per call.
        if (BuildingManager.instance.selectedBuilding != null)
        {
            BuildingManager.instance.DeselectBuilding();
        }
        else if (BuildingManager.instance.buildingPlacer.inBuildingMode)
        {
            BuildingManager.instance.buildingPlacer.ExitBuildingMode();
        }
        else
        {
            return false;
        }
        return true;
    }

    // 从对象名提取数字索引
    public static int GetIndex(string objectName)
    {
        int index = 0;
        // The three windows end one character before the last, which fits names like Item(12):
        // "(12" fails, then "12" parses to 12. For Item(3) only the last window, "3", parses.
        // Names shorter than four characters throw, and a name with no digits there yields 0.
        string indexString1 = objectName.Substring(objectName.Length - 4, 3);
        string indexString2 = objectName.Substring(objectName.Length - 3, 2);
        string indexString3 = objectName.Substring(objectName.Length - 2, 1);
        if (!int.TryParse(indexString1, out index) && !int.TryParse(indexString2, out index))
        {
            int.TryParse(indexString3, out index);
        }
        return index;
    }

    // 设置父对象的子对象数量
    public static void SetChildCount(Transform parent, int desiredChildCount, GameObject optionalPrefab = null)
    {
        // 激活所有子对象
        foreach (Transform child in parent)
        {
            // Every child is re-enabled first, so children hidden by an earlier call come back
            // before the new count is applied.
            child.gameObject.SetActive(true);
        }

        if (desiredChildCount < parent.childCount)
        {
            // 禁用多余子对象
            for (int i = parent.childCount - 1; i >= desiredChildCount; i--)
            {
                // Hides from the end, so the first desiredChildCount children stay visible.
                parent.GetChild(i).gameObject.SetActive(false);
            }
        }
        else if (desiredChildCount > parent.childCount)
        {
            int amountToAdd = desiredChildCount - parent.childCount;
            // 添加新子对象
            for (int i = 0; i < amountToAdd; i++)
            {
                // Without a prefab the first child is cloned, so in that case the parent needs at
                // least one child.
                var obj = Instantiate(optionalPrefab == null ? parent.GetChild(0).gameObject : optionalPrefab, parent); // 克隆预制体或现有子对象
                // A clone of Slot(0) that becomes the second child is named Slot(1). The number is
                // the child's own index, the same suffix GetIndex reads.
                obj.name = obj.name.Replace("(0)(Clone)", "") + string.Format("({0})", parent.childCount - 1); // 更新名称
            }
        }
    }
}
