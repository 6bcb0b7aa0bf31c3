/*
 * Drives the lottery flow through HutHttpComp. It fetches the house's lottery status and checks
 * whether the user has joined, then shows results, the board menu, the board box, the role screen
 * or the join form through LotteryUIController. Each request is asynchronous and the next step
 * runs in its success callback, so a flow is a chain of nested callbacks, and errors appear as
 * fade-out messages. The last status is kept in lotteryStatus, and JoinedLottery, Invitedcode and
 * CheckMpInfo read it, so a status fetch must succeed first.
 */
using System.ComponentModel;
using UnityEngine;

public class LotteryController : MonoBehaviour
{
    /// <summary>
    /// The last status returned by GetLotteryStatus. Lottery, Lottery_v, JudgeDoesUserJoinedSuccess
    /// and GetLotteryStatusSuccess write it. It stays null until one of those fetches succeeds.
    /// </summary>
    [Description("存放前一个的状态")]
    public LotteryStatus lotteryStatus = null;

    /// <summary>
    /// Holds whichever instance ran Awake last, so a second controller in the scene replaces the
    /// first.
    /// </summary>
    public static LotteryController Instance = null;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 领取名牌入口
    /// </summary>
    public void Lottery()
    {
        // Opens a loading dialog before the status fetch. Every error path closes it before
        // showing the message. On success, the states that GetShowInitInfo handles close it inside
        // its callbacks, but NOSTART and unlisted statuses do not.
        Debug.Log("Lottery");
        dialogmanager.Instance.OpenLoading(8.0f, null, null);

        Manager<HutHttpComp>.Instance.GetLotteryStatus(GlobalConst.HouseID, (lStatus) =>
        {
            lotteryStatus = lStatus;
            Debug.Log(11111 + "===" + lStatus.Status);
            // Status 0 first loads the three prize lists into LotteryUIController and refreshes
            // the announcement, then goes on to GetShowInitInfo. Any other status goes there
            // directly. A null list ends the chain with no further call.
            if (lStatus.Status == 0)
            {
                Manager<HutHttpComp>.Instance.GetLotteryUserList(GlobalConst.HouseID, (lotteryList) =>
                {
                    if (lotteryList != null)
                    {
                        Debug.Log("//我要测试 --- LotteryResults --- " + lotteryList.FirstPriseUsers.Count);
                        LotteryUIController.Instance.FirstPriseUsers = lotteryList.FirstPriseUsers;
                        LotteryUIController.Instance.SecondPriseUsers = lotteryList.SecondPriseUsers;
                        LotteryUIController.Instance.ThirdPriseUsers = lotteryList.ThirdPriseUsers;

                        LotteryUIController.Instance.FreshAnnouncement();
                        this.GetShowInitInfo();
                    }

                }, (error) =>
                {
                    dialogmanager.Instance.CloseDialog(true);
                    dialogmanager.Instance.PopupFadeOutMessage(error);
                });

            }
            else
            {
                this.GetShowInitInfo();
            }

        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    /// <summary>
    /// Same chain as Lottery, but it ends in GetShowInitInfo_v. That method shows results without
    /// checking whether the user joined, and asks about joining only in the board state.
    /// </summary>
    public void Lottery_v()
    {
        Debug.Log("Lottery");
        dialogmanager.Instance.OpenLoading(8.0f, null, null);

        Manager<HutHttpComp>.Instance.GetLotteryStatus(GlobalConst.HouseID, (lStatus) =>
        {
            lotteryStatus = lStatus;
            Debug.Log(11111 + "===" + lStatus.Status);

            if (lStatus.Status == 0)
            {
                Manager<HutHttpComp>.Instance.GetLotteryUserList(GlobalConst.HouseID, (lotteryList) =>
                {
                    if (lotteryList != null)
                    {
                        Debug.Log("//我要测试 --- LotteryResults --- " + lotteryList.FirstPriseUsers.Count);
                        LotteryUIController.Instance.FirstPriseUsers = lotteryList.FirstPriseUsers;
                        LotteryUIController.Instance.SecondPriseUsers = lotteryList.SecondPriseUsers;
                        LotteryUIController.Instance.ThirdPriseUsers = lotteryList.ThirdPriseUsers;

                        LotteryUIController.Instance.FreshAnnouncement();
                        this.GetShowInitInfo_v();
                    }

                }, (error) =>
                {
                    dialogmanager.Instance.CloseDialog(true);
                    dialogmanager.Instance.PopupFadeOutMessage(error);
                });

            }
            else
            {
                this.GetShowInitInfo_v();
            }

        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }
    /// <summary>
    /// Checks joining before it looks at the stored status. A user who has not joined, or who has
    /// no stored status, gets the role screen. A joined user gets results or the board UI,
    /// depending on the status.
    /// </summary>
    private void GetShowInitInfo()
    {
        Debug.Log("GetShowInitInfo");
        Manager<HutHttpComp>.Instance.DoesUserJoined(GlobalConst.HouseID, (joinedFlag) =>
        {
            if (joinedFlag && lotteryStatus != null)
            {
                switch (lotteryStatus.Status)
                {
                    case ((int)LotteryStatusEnum.NOSTART):
                        break;
                    case ((int)LotteryStatusEnum.SHOWRESULT):
                        dialogmanager.Instance.CloseDialog(true);
                        LotteryUIController.Instance.ShowLotteryResult();
                        break;
                    case ((int)LotteryStatusEnum.PUSHBOARD):
                        // 允许播放动画
                        PlayerPrefs.SetString("lotteryAnimationPlayFlag", "false");
                        // In the board state the returned board count picks the UI. Above zero
                        // opens the board menu; zero or less shows the box and the no-card hint.
                        // The label always shows the stored status's BoardCount, not the count
                        // returned here.
                        Manager<HutHttpComp>.Instance.GetUserBoard((boardCount) =>
                        {
                            dialogmanager.Instance.CloseDialog(true);
                            Debug.Log("//我要测试 ---GetUserBoard --- GetUserBoard --- " + (boardCount > 0));
                            Debug.Log("已投的名牌===" + lotteryStatus.BoardCount);
                            LotteryUIController.Instance.MpCount.text = lotteryStatus.BoardCount.ToString();
                            if (boardCount > 0)
                            {
                                Debug.Log("显示名牌信息");
                                LotteryUIController.Instance.ShowBoardMenu();
                            }
                            else
                            {
                                //投放名牌
                                LotteryUIController.Instance.ShowHezi();
                                LotteryUIController.Instance.NOcard.SetActive(true);
                            }

                        }, (error) =>
                        {
                            dialogmanager.Instance.CloseDialog(true);
                            dialogmanager.Instance.PopupFadeOutMessage(error);
                        });
                        break;
                    default:
                        break;
                }
            }
            else
            {
                dialogmanager.Instance.CloseDialog(true);
                LotteryUIController.Instance.ShowRoleUI();
            }

        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });

    }

    /// <summary>
    /// Works from the stored status alone, and a null status does nothing. SHOWRESULT clears
    /// RoleBeforeJoinedFlag and shows results whether or not the user joined.
    /// </summary>
    private void GetShowInitInfo_v()
    {
        Debug.Log("GetShowInitInfo_v");

        if (lotteryStatus != null)
        {
            switch (lotteryStatus.Status)
            {
                case ((int)LotteryStatusEnum.NOSTART):
                    break;
                case ((int)LotteryStatusEnum.SHOWRESULT):
                    dialogmanager.Instance.CloseDialog(true);
                    GlobalConst.RoleBeforeJoinedFlag = false;

                    LotteryUIController.Instance.ShowLotteryResult();
                    break;
                case ((int)LotteryStatusEnum.PUSHBOARD):
                    // 允许播放动画

                    Manager<HutHttpComp>.Instance.DoesUserJoined(GlobalConst.HouseID, (joinedFlag) =>
                    {
                        // Joining is checked only in the board state. A joined user clears
                        // RoleBeforeJoinedFlag and goes on to the board count; anyone else gets
                        // the role screen.
                        if (joinedFlag)
                        {
                            GlobalConst.RoleBeforeJoinedFlag = false;

                            PlayerPrefs.SetString("lotteryAnimationPlayFlag", "false");
                            Manager<HutHttpComp>.Instance.GetUserBoard((boardCount) =>
                            {
                                dialogmanager.Instance.CloseDialog(true);
                                Debug.Log("//我要测试 ---GetUserBoard --- GetUserBoard --- " + (boardCount > 0));
                                Debug.Log("已投的名牌===" + lotteryStatus.BoardCount);
                                LotteryUIController.Instance.MpCount.text = lotteryStatus.BoardCount.ToString();
                                if (boardCount > 0)
                                {
                                    Debug.Log("显示名牌信息");
                                    LotteryUIController.Instance.ShowBoardMenu();
                                }
                                else
                                {
                                    //投放名牌
                                    LotteryUIController.Instance.NOcard.SetActive(true);
                                    LotteryUIController.Instance.ShowHezi();
                                }

                            }, (error) =>
                            {
                                dialogmanager.Instance.CloseDialog(true);
                                dialogmanager.Instance.PopupFadeOutMessage(error);
                            });
                        }
                        else
                        {
                            dialogmanager.Instance.CloseDialog(true);
                            LotteryUIController.Instance.ShowRoleUI();
                        }

                    }, (error) =>
                    {
                        dialogmanager.Instance.CloseDialog(true);
                        dialogmanager.Instance.PopupFadeOutMessage(error);
                    });


                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// 根据用户是否投放，显示不同的菜单
    /// </summary>
    public void ShowLottery()
    {
        // Runs without a loading dialog, so neither this method nor the callbacks it leads to call
        // CloseDialog on error.
        Debug.Log("//我要测试 --- ShowLottery:::" + GlobalConst.HouseID);
        Manager<HutHttpComp>.Instance.DoesUserJoined(GlobalConst.HouseID, JudgeDoesUserJoinedSuccess, (error) =>
        {
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    /// <summary>
    /// A joined user goes through GetLotteryStatusSuccess. For anyone else the status is still
    /// fetched and stored before the join form opens with empty name and mobile fields.
    /// </summary>
    private void JudgeDoesUserJoinedSuccess(bool joinedFlag)
    {
        Debug.Log("//我要测试 --- JudgeDoesUserJoinedSuccess --- " + joinedFlag);
        if (joinedFlag)
        {
            Manager<HutHttpComp>.Instance.GetLotteryStatus(GlobalConst.HouseID, GetLotteryStatusSuccess, (error) =>
            {
                dialogmanager.Instance.PopupFadeOutMessage(error);
            });
        }
        else
        {
            Debug.Log("//我要测试 --- " + (Manager<GameData>.Instance.MyUserinfo == null));

            string name = string.Empty;
            string mobile = string.Empty;

            // JoinedLottery reads the stored status once the form is sent.
            Manager<HutHttpComp>.Instance.GetLotteryStatus(GlobalConst.HouseID, (lStatus) =>
            {
                lotteryStatus = lStatus;
                LotteryUIController.Instance.ShowJoinedUI(name, mobile);
            }, (error) =>
            {
                dialogmanager.Instance.PopupFadeOutMessage(error);
            });
        }
    }

    /// <summary>
    /// 报名
    /// </summary>
    public void JoinedLottery(string name, string mobile)
    {
        // Sends the form. A false result or an error closes the loading dialog and shows a
        // message. On success uiCount is decremented; CloseLotteryJoinedUI decrements the same
        // counter when the form is dismissed.
        Debug.Log("start JoinLottery---" + name + "---" + mobile);
        dialogmanager.Instance.OpenLoading(8.0f, null, null);
        Manager<HutHttpComp>.Instance.JoinLottery(GlobalConst.HouseID, name, mobile, (result) =>
        {
            Debug.Log("//我要测试 --- JoinedLottery --- " + result);
            if (result)
            {
                dialogmanager.Instance.CloseDialog(true);

                LotteryUIController.Instance.uiCount--;

                // Needs lotteryStatus set by an earlier status call.
                if (lotteryStatus.Status == ((int)LotteryStatusEnum.SHOWRESULT))
                {
                    // The second CloseDialog here closes the dialog under the loading one, the
                    // join form, as well. The winner lists are fetched, as ShowLottery has not.
                    dialogmanager.Instance.CloseDialog(true);
                    LotteryResults();
                }
                else
                {
                    // Outside the result state the board count decides. Above zero shows the join
                    // success box, sets the count label from the stored status and opens the board
                    // menu. Zero or less shows only the box.
                    Manager<HutHttpComp>.Instance.GetUserBoard((boardCount) =>
                    {
                        dialogmanager.Instance.CloseDialog(true);
                        Debug.Log("//我要测试 ---GetUserBoard --- GetUserBoard --- " + boardCount);

                        if (boardCount > 0)
                        {
                            //抽奖报名成功提示
                            dialogmanager.Instance.OpenCommonBox(GlobalConst.LotteryJointedSuccessMsg);
                            LotteryUIController.Instance.MpCount.text = lotteryStatus.BoardCount.ToString();
                            LotteryUIController.Instance.ShowBoardMenu();
                        }
                        else
                        {
                            LotteryUIController.Instance.ShowHezi();
                        }
                    }, (error) =>
                    {
                        dialogmanager.Instance.CloseDialog(true);
                        dialogmanager.Instance.PopupFadeOutMessage(error);
                    });
                }
            }
            else
            {
                dialogmanager.Instance.CloseDialog(true);
                dialogmanager.Instance.PopupFadeOutMessage("报名失败");
            }
        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    /// <summary>
    /// 判断是否有人领取名牌
    /// </summary>
    /// <param name="lStatus"></param>
    private void GetLotteryStatusSuccess(LotteryStatus lStatus)
    {
        // Stores the status and branches on it. SHOWRESULT loads and shows the winners, and
        // PUSHBOARD checks the board count. NOSTART and any other value do nothing.
        Debug.Log("//我要测试 --- GetLotteryStatusSuccess --- " + lStatus.Status);
        lotteryStatus = lStatus;
        switch (lStatus.Status)
        {
            case ((int)LotteryStatusEnum.NOSTART):
                break;
            case ((int)LotteryStatusEnum.SHOWRESULT):
                LotteryResults();

                break;
            case ((int)LotteryStatusEnum.PUSHBOARD):
                // 允许播放动画
                PlayerPrefs.SetString("lotteryAnimationPlayFlag", "false");
                // The label uses lStatus.BoardCount. The returned boardCount only chooses between
                // the board menu and the box with the no-card hint.
                Manager<HutHttpComp>.Instance.GetUserBoard((boardCount) =>
                {
                    Debug.Log("//我要测试 ---GetUserBoard --- GetUserBoard --- " + (boardCount > 0));
                    Debug.Log("已投的名牌===" + lStatus.BoardCount);
                    LotteryUIController.Instance.MpCount.text = lStatus.BoardCount.ToString();
                    if (boardCount > 0)
                    {
                        Debug.Log("显示名牌信息");
                        LotteryUIController.Instance.ShowBoardMenu();
                    }
                    else
                    {
                        //投放名牌
                        LotteryUIController.Instance.ShowHezi();
                        LotteryUIController.Instance.NOcard.SetActive(true);
                    }
                }, (error) =>
                {
                    dialogmanager.Instance.PopupFadeOutMessage(error);
                });
                break;
        }
    }

    /// <summary>
    /// 获取抽奖结果
    /// </summary>
    private void LotteryResults()
    {
        // Fills the three prize lists, then shows the result view. A null list shows nothing. No
        // dialog is closed here, so a caller that opened a loading dialog closes it itself.
        Manager<HutHttpComp>.Instance.GetLotteryUserList(GlobalConst.HouseID, (lotteryList) =>
        {
            if (lotteryList != null)
            {
                Debug.Log("//我要测试 --- LotteryResults --- " + lotteryList.FirstPriseUsers.Count);
                LotteryUIController.Instance.FirstPriseUsers = lotteryList.FirstPriseUsers;
                LotteryUIController.Instance.SecondPriseUsers = lotteryList.SecondPriseUsers;
                LotteryUIController.Instance.ThirdPriseUsers = lotteryList.ThirdPriseUsers;

                LotteryUIController.Instance.ShowLotteryResult();
            }
        }, (error) =>
        {
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    /// <summary>
    /// 投放名牌
    /// </summary>
    public void PushBoard()
    {
        // Sends one board push. A returned count above zero updates the label and plays the push
        // animation; zero or less changes nothing on screen.
        Manager<HutHttpComp>.Instance.PutBorad(GlobalConst.HouseID, (boardCount) =>
        {
            Debug.Log("//我要测试 --- PushBoard --- " + boardCount);
            if (boardCount > 0)
            {
                //投放动画
                LotteryUIController.Instance.MpCount.text = boardCount.ToString();
                LotteryUIController.Instance.PlayPushedBoradAnimat();
            }
        }, (error) =>
        {
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    /// <summary>
    /// 表单输入成功后
    /// </summary>
    public void PushBoard_v()
    {
        // The sequence animation starts on every successful reply, before the counts are checked.
        // The two checks are independent: with PushedBoardCount 3 and BoradCount 0, the label
        // shows 3, the push animation plays, the push button closes and the no-card hint appears.
        dialogmanager.Instance.OpenLoading(8.0f, null, null);
        Manager<HutHttpComp>.Instance.PutBorad_v(GlobalConst.HouseID, (result) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            StartCoroutine(LotteryUIController.Instance.PlayMpSequenceAnimation());

            if (result.PushedBoardCount > 0)
            {
                LotteryUIController.Instance.MpCount.text = result.PushedBoardCount.ToString();
                LotteryUIController.Instance.PlayPushedBoradAnimat();
            }
            if ((result.BoradCount == 0))
            {
                //关闭投放按钮
                LotteryUIController.Instance.ClosePushBoardBtn();
                LotteryUIController.Instance.NOcard.SetActive(true);
            }
        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);

        });
    }

    /// <summary>
    /// Needs lotteryStatus set, because its LotteryId goes into the request. On success the two
    /// CloseDialog calls remove the loading dialog and then the dialog beneath it. BoradCount 0
    /// closes the push button and shows the no-card hint. Above zero hides the hint and opens the
    /// board menu. A negative count changes neither.
    /// </summary>
    public void Invitedcode(string code)
    {
        dialogmanager.Instance.OpenLoading(8.0f, null, null);
        Manager<HutHttpComp>.Instance.InvitedByUser(lotteryStatus.LotteryId, code, (result) =>
        {
            Debug.Log("Invitedcode 输入邀请码后：" + result.BoradCount + "~~~" + result.PushedBoardCount);
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.CloseDialog(true);
            if (result.BoradCount == 0)
            {
                //关闭投放按钮
                LotteryUIController.Instance.ClosePushBoardBtn();
                LotteryUIController.Instance.NOcard.SetActive(true);
            }
            else if (result.BoradCount > 0)
            {
                LotteryUIController.Instance.NOcard.SetActive(false);
                LotteryUIController.Instance.ShowBoardMenu();
            }
        }, (error) =>
        {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });

    }

    /// <summary>
    /// Acts only while the stored status is PUSHBOARD. A zero board count turns the no-card hint
    /// on, and nothing here turns it off.
    /// </summary>
    public void CheckMpInfo()
    {
        if (lotteryStatus != null && lotteryStatus.Status == ((int)LotteryStatusEnum.PUSHBOARD))
        {
            Manager<HutHttpComp>.Instance.GetUserBoard((boardCount) =>
            {
                Debug.Log("//我要测试 ---GetUserBoard --- " + boardCount);
                if (boardCount == 0)
                {
                    LotteryUIController.Instance.NOcard.SetActive(true);
                }
            }, (error) =>
            {
                dialogmanager.Instance.PopupFadeOutMessage(error);
            });
        }

    }
}
