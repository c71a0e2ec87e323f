/*
 * Runs a one-pick card minigame on the cards listed in the Inspector. A first click calls
 * OnCardPicked, which rolls a two-in-three win chance, sends the result through DataRouter and
 * flips the clicked card. It then sets every card's click handler to OnSkip. One Timer, ticked
 * from Update, drives teardown: its first expiry runs DelayedDispose, which points the timer at
 * Dispose with a 0.6 s limit and disposes the cards. A further click on a card can shorten that
 * wait through ImmediateDispose. Dispose removes the card handlers, drops the timer and sends the
 * end-of-game message.
 */
using UnityEngine;
using DataTransfer;

public class CardMinigameManager : MonoBehaviour
{
    public FlippingCardAnimationManager[] cards;
    private Timer _destructionTimer;

    // Use this for initialization
    private void Start()
    {
        Init();
    }

    // Update is called once per frame
    private void Update()
    {
        // The timer is set to null in Dispose, so this check stops the ticking once the minigame
        // has been torn down.
        if (_destructionTimer != null)
        {
            _destructionTimer.TryTick();
        }
    }

    public void Init()
    {
        _destructionTimer = new Timer();
        _destructionTimer.SetTimeLimit = 1.6f;
        _destructionTimer.onTimeUp += DelayedDispose;
        for (int i = 0; i < cards.Length; i++)
        {
            FlippingCardAnimationManager card = cards[i];
            card.MouseClickEvent += OnCardPicked;
        }

        DataRouter.SubscribeTo(DataType.CardMinigameSkip, DelayedDispose);
    }

    private void OnCardPicked(FlippingCardAnimationManager sender)
    {
        // Random.Range with int bounds leaves out the upper bound, so it returns 0, 1 or 2. Values
        // 1 and 2 win, which gives a two-in-three win chance.
        int chance = Random.Range(0, 3);
        if (chance > 0)
        {
            DataRouter.SendData(DataType.cardMinigameResult, true);
            sender.ToggleWin();
            // A win stays on screen for 2.5 s and a loss for 1.6 s before the timer's onTimeUp
            // runs DelayedDispose.
            _destructionTimer.SetTimeLimit = 2.5f;
        }
        else
        {
            DataRouter.SendData(DataType.cardMinigameResult, false);
            sender.ToggleLose();
            _destructionTimer.SetTimeLimit = 1.6f;
        }

        // Changing the handlers means only the first pick is scored, and any later click on any
        // card goes to OnSkip.
        for (int i = 0; i < cards.Length; i++)
        {
            FlippingCardAnimationManager card = cards[i];
            card.MouseClickEvent -= OnCardPicked;
            card.MouseClickEvent += OnSkip;
        }

        _destructionTimer.StartTimer();
    }

    private void OnSkip(FlippingCardAnimationManager sender)
    {
        // Only the clicked card moves on to ImmediateDispose, so clicking that same card again
        // cuts the remaining wait to 0.1 s.
        sender.MouseClickEvent -= OnSkip;
        sender.MouseClickEvent += ImmediateDispose;

        DelayedDispose();
    }

    public void DelayedDispose()
    {
        // Moving onTimeUp from DelayedDispose to Dispose makes the next expiry finish the teardown
        // instead of running this step again.
        _destructionTimer.onTimeUp -= DelayedDispose;
        _destructionTimer.onTimeUp += Dispose;

        _destructionTimer.ResetToBegin();
        _destructionTimer.SetTimeLimit = 0.6f;
        _destructionTimer.StartTimer();

        // DelayedDispose can be reached from the timer, from OnSkip or from the skip message, so
        // this stops the skip message from calling it once more.
        DataRouter.UnsubscribeFrom(DataType.CardMinigameSkip, DelayedDispose);

        for (int i = 0; i < cards.Length; i++)
        {
            FlippingCardAnimationManager card = cards[i];
            card.Dispose();
        }
    }

    private void ImmediateDispose(FlippingCardAnimationManager sender)
    {
        sender.MouseClickEvent -= ImmediateDispose;

        _destructionTimer.Reset();
        _destructionTimer.SetTimeLimit = 0.1f;
        _destructionTimer.StartTimer();
    }

    private void Dispose()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            FlippingCardAnimationManager card = cards[i];
            card.MouseClickEvent -= OnCardPicked;
            card.MouseClickEvent -= OnSkip;
            card.MouseClickEvent -= ImmediateDispose;
        }

        _destructionTimer = null;

        DataRouter.UnsubscribeFrom(DataType.CardMinigameSkip, DelayedDispose);
        DataRouter.UnsubscribeFrom(DataType.CardMinigameSkip, Dispose);
        // Sends a true value so DataRouter subscribers learn that the minigame has finished.
        DataRouter.SendData(DataType.cardMinigameSkip, true);
    }
}
