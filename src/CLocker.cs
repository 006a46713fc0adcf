using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// <para> Скрипт отвечающий за логику мини игры для взломщика </para>
/// </summary>
public class CLocker : MonoBehaviour
{
    public Text lockpicksCounterText; // Текст для количества оставшихся отмычек в квадратных скобках.
    public Animator cameraAnimator; // Анимация для перехода от короба к отмычкам.
    public Animator lockpickAnimator; // Анимация отмычки, совершения действий.
    public GameObject lockpickObject; // Объект отмычки.
    public int lockpickPosition; // Текущая позиция отмычки.
    public List<Vector3> positions; // Позиции для отмычки, куда можно переставлять.
    public List<CLockerSlider> sliders; // Список ползунков.
    public GameObject lockerObject; // Объект короба взломщика.
    public Vector3 lockerClosedPosition; // Закрытая позиция короба взломщика.
    public Vector3 lockerOpenedPosition; // Открытая позиция короба взломщика.

    /// <summary>
    /// The target local position of the lockpick during a smooth move between positions.
    /// </summary>
    Vector3 lockpickDestination; // Куда должен переместиться взломщик.
    /// <summary>
    /// While true, no new step starts until the lockpick reaches lockpickDestination.
    /// </summary>
    bool lockpickMoveLock = false; // Блокировка от нескольких нажатий.

    float positionShift = 1f; // Шифт позиции.
    float lerpTimer = 0f; // Таймер, для плавного перемещения отмычки. 

    float h = 0; // Сглаживание движения влево и вправо.
    float hR = 0; // Сглаживание движения только вправо.
    float vR = 0; // Сглаживание движения только вверх.
    float v = 0; // Сглаживание движения вверх и вниз.
    int tries = 0; // Кол-во попыток.

    [EventRef] public string FMODEvent_sound_try; // Звук попытки.
    FMOD.Studio.EventInstance FMODEventInstance_sound_try; // Эмиттер события.
    [EventRef] public string FMODEvent_sound_error; // Звук ошибки.
    FMOD.Studio.EventInstance FMODEventInstance_sound_error; // Эмиттер события.
    [EventRef] public string FMODEvent_sound_good; // Звук успешно попытки.
    FMOD.Studio.EventInstance FMODEventInstance_sound_good; // Эмиттер события.
    [EventRef] public string FMODEvent_sound_move; // Звук перемещения.
    FMOD.Studio.EventInstance FMODEventInstance_sound_move; // Эмиттер события.
    [EventRef] public string FMODEvent_sound_open; // Звук открытия замка.
    FMOD.Studio.EventInstance FMODEventInstance_sound_open; // Эмиттер события.

    [HideInInspector] public CGameManager gameManager = null; // Игровой менеджер.
    public int lickpickItemId; // Id отмычки.
    [HideInInspector] public BIItem lickpickItem = null; // Отмычка.
    /// <summary>
    /// Backpack plus quickbar count. Every input path does nothing while this is 0 or less.
    /// </summary>
    int availableLockpicks = 0; // Доступное количество отмычек.

    /// <summary>
    /// While true, Update ignores all input. LockInteraction sets and clears it.
    /// </summary>
    bool interactionLocked;

    /// <summary>
    /// <para> Событие работает, когда 1 слайдер успешно пройден </para>
    /// </summary>
    public UnityEngine.Events.UnityEvent eventUnlockedOne;

    /// <summary>
    /// <para> Отмычка создаётся по Id из коллекции объектов. Позиции отмычки получают её текущую локальную позицию, сохраняя свои z. </para>
    /// </summary>
    private void Awake()
    {
        if (gameManager == null)
        {
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>(); // Получение доступа к игровому менеджеру.
        }

        // A separate item copy with count 1 is used as the template for counting and removing one
        // lockpick.
        lickpickItem = new BIItem(gameManager.objectsCollection.GetItemById(lickpickItemId)); // Получение отмычки.
        lickpickItem.count = 1;

        // All positions take the lockpick's current local position and keep only their own z.
        Vector3 tempVector = lockpickObject.transform.localPosition; // Создается Vector3 для прежней позиции по z отмычки.
        for (int i = 0; i < positions.Count; i++)
        {
            // For example, a lockpick at (1, 2, 0) and a stored position (5, 5, 3) give (1, 2, 3).
            tempVector.z = positions[i].z; // Установка z позиции отмычки в первоначальную.
            positions[i] = tempVector; // Установка позиции в список.
        }

        // Instances are created once here and reused. Each isValid check below skips the sound if
        // creation failed.
        FMODEventInstance_sound_good = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_good);
        FMODEventInstance_sound_error = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_error);
        FMODEventInstance_sound_try = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_try);
        FMODEventInstance_sound_open = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_open);
        FMODEventInstance_sound_move = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_sound_move);

        lockerObject.transform.localPosition = lockerClosedPosition; // Установка позиции короба в закрытую.
        cameraAnimator.SetTrigger("FlyIn"); // Запуск анимации перехода камеры к коробу взломщика.
    }

    /// <summary>
    /// <para> При включении блокируется ввод на секунду, замок сбрасывается и выводится количество доступных отмычек. </para>
    /// </summary>
    private void OnEnable()
    {
        // Clears any leftover lock first, then blocks input for 1 s so that the button press that
        // opened the minigame does not act at once.
        interactionLocked = false;
        StopCoroutine("LockInteraction");
        StartCoroutine(LockInteraction(1f));
        // ResetLock runs on every enable, so each opening starts from slider 0 with a closed box.
        ResetLock();
        lockpickObject.SetActive(true);
        // Picks are counted in both containers, because a failure can spend one from either.
        availableLockpicks = gameManager.playerInventory.inventoryBackpack.CountItems(lickpickItem) + gameManager.playerInventory.inventoryQuickbar.CountItems(lickpickItem); // Количество доступных отмычек.
        lockpicksCounterText.text = LocalizationText.GetLocalizeTextByKey("Unlocker remaining: ") + availableLockpicks;
    }

    /// <summary>
    /// <para> Устанавливаются скоростей, дистанции блокировки для каждого слайдера. </para>
    /// </summary>
    /// <param name="speed_1">Скорость первого слайдера.</param>
    /// <param name="speed_2">Скорость второго слайдера.</param>
    /// <param name="speed_3">Скорость третьего слайдера.</param>
    /// <param name="speed_4">Скорость четвертого слайдера.</param>
    /// <param name="distance_1">Дистанция блокировки первого слайдера.</param>
    /// <param name="distance_2">Дистанция блокировки второго слайдера.</param>
    /// <param name="distance_3">Дистанция блокировки третьего слайдера.</param>
    /// <param name="distance_4">Дистанция блокировки четвертого слайдера.</param>
    public void SetupLock(float speed_1, float speed_2, float speed_3, float speed_4, float distance_1, float distance_2, float distance_3, float distance_4)
    {
        // Four sliders are expected, indexed 0 to 3. Fewer entries make these lines throw.
        sliders[0].slideSpeed = speed_1; // Установка скорости первого слайдера.
        sliders[0].lockDistance = distance_1; // Установка дистанции блокировки первого слайдера.
        sliders[1].slideSpeed = speed_2; 
        sliders[1].lockDistance = distance_2;
        sliders[2].slideSpeed = speed_3;
        sliders[2].lockDistance = distance_3;
        sliders[3].slideSpeed = speed_4;
        sliders[3].lockDistance = distance_4;
    }

    /// <summary>
    /// <para> Устанавливаются скоростей, дистанции блокировки для каждого слайдера. </para>
    /// </summary>
    /// <param name="parameters">Визуальные параметры для взломщика.</param>
    public void SetupLock(CLokerParameters parameters)
    {
        // range_1 to range_4 of the parameters become the lock distances.
        SetupLock(parameters.speed_1, parameters.speed_2, parameters.speed_3, parameters.speed_4, parameters.range_1, parameters.range_2, parameters.range_3, parameters.range_4);
    }

    /// <summary>
    /// <para> Кнопка для попытки разблокировать замок. </para>
    /// <para> Проверяется, если возможность модификации слайдера, и пытается разблокировать. Проверяется текущая попытка, и если все успешно запускается анимация. </para>
    /// </summary>
    public void TryLockButton()
    {
        // An attempt counts only while the current slider is moving. Otherwise the press does
        // nothing.
        if (sliders[lockpickPosition].slideUP || sliders[lockpickPosition].slideDown)
        {
            // A failed TryLock resets every slider and spends one lockpick.
            if (!sliders[lockpickPosition].TryLock()) // Если слайдер слишком измененный, чтобы его resetнуть, если возпользоваться отмычкой.
            {
                foreach(CLockerSlider slider in sliders)
                {
                    slider.Reset(); // Перезагружаются все слайдеры.
                }
                // The lockpick jumps straight to position 0 with no smooth move, so the move lock
                // is cleared too.
                lockpickPosition = 0; // Отмычка на первой позиции.
                lockpickObject.transform.localPosition = positions[lockpickPosition]; // Установка позиции отмычки к первоначальной.
                lockpickDestination = positions[lockpickPosition];
                lockpickMoveLock = false;
                lerpTimer = 0f;
                tries++; // +1 попытка сломанной отмычки.
                lockpickAnimator.SetTrigger("Break");
                if (FMODEventInstance_sound_error.isValid())
                {
                    FMODEventInstance_sound_error.start(); // Запуск звука с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                Game.GlobalComponent.TypeOfSound.Error); // И воспроизводим звук в позиции объекта менеджера.
                }
                // The backpack is spent first. The quickbar is used only when the backpack holds
                // none.
                if (gameManager.playerInventory.inventoryBackpack.CountItems(lickpickItem) > 0) // Если есть отмычка в инвентаре.
                {
                    gameManager.playerInventory.inventoryBackpack.TakeItem(lickpickItem, 0); // Удалить отмычку из инвентаря.
                }
                else
                {
                    gameManager.playerInventory.inventoryQuickbar.TakeItem(lickpickItem, 0); // Удалить отмычку из инвентаря.
                }
                // Count is set back to 1 after TakeItem, so later counts and removals still use a
                // single pick.
                lickpickItem.count = 1; // Ставим на единицу, чтобы избежать скачков количества ключей.
                availableLockpicks = gameManager.playerInventory.inventoryBackpack.CountItems(lickpickItem) + gameManager.playerInventory.inventoryQuickbar.CountItems(lickpickItem); // Количество доступных отмычек.

                lockpicksCounterText.text = LocalizationText.GetLocalizeTextByKey("Unlocker remaining: ") + availableLockpicks;

                // With no picks left, the minigame closes after 1 s through FailedLockNoLockpicks.
                if (availableLockpicks <= 0)
                {
                    StartCoroutine(FailedLockNoLockpicks());
                }
            }
            else // Если слайдер все еще можно модернезировать.
            {
                // Событие работает, когда 1 слайдер успешно пройден.
                eventUnlockedOne.Invoke();
                // The lock opens only when every slider reports locked. One unlocked slider keeps
                // it closed.
                bool allUnocked = true; // Флаг проверки на то, все ли слайдеры пройдены.
                foreach (CLockerSlider slider in sliders)
                {
                    if (!slider.locked) // Если слайдер не пройден.
                    {
                        allUnocked = false;
                        break;
                    }
                }
                if (FMODEventInstance_sound_good.isValid())
                {
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                 Game.GlobalComponent.TypeOfSound.Good); // И воспроизводим звук в позиции объекта менеджера.
                    FMODEventInstance_sound_good.start(); // Запуск звука с эмиттера.
                }
                Debug.Log("flag111111111111" + allUnocked + "FMODEventInstance_sound_open.isValid()" + FMODEventInstance_sound_open.isValid());
                if (allUnocked)
                {
                    // This sound has no isValid check, unlike the others.
                    FMODEventInstance_sound_open.start(); // Запускаем звук с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                    Game.GlobalComponent.TypeOfSound.Open_storage); // И воспроизводим звук в позиции объекта менеджера.
                    lockerObject.transform.localPosition = lockerOpenedPosition; // Установка позиции короба в открытую.
                    cameraAnimator.SetTrigger("FlyOut"); // Запуск анимации камеры, для открывания учета.
                    // The inventory is notified 1 s later, after the box has been moved and the
                    // camera has flown out.
                    StartCoroutine(LockIsOpened());
                }
            }
        }
        Debug.Log(" ============" + gameManager.playerInventory.inventoryBackpack.CountItems(lickpickItem) + "===========" + gameManager.playerInventory.inventoryQuickbar.CountItems(lickpickItem));
    }

    /// <summary>
    /// <para> Определяется сглаживание и направление передвижения отмычки и слайдеров. </para>
    /// </summary>
    private void Update()
    {
        // Without picks, the lockpick is hidden and no input is read, including the attempt
        // button.
        if (availableLockpicks <= 0)
        {
            lockpickObject.SetActive(false);
            return;
        }
        if (interactionLocked)
        {
            return;
        }
        // Raw axes give -1, 0 or 1 from digital input. The 0.5 thresholds below treat analog
        // sticks the same way.
        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal");
        vR = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("VerticalA");
        v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Vertical");

        // Movement runs before the attempt check, so a slider started in this frame can already be
        // tried.
        LockPickMove(); // Передвижение отмычки.
        SliderMove(); // Передвижение ползунка.
        // GetButtonUp fires once on release, so holding the button does not repeat the attempt.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("AttackShort")
            || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("AttackShortL"))
        {
            TryLockButton();
        }
    }

    /// <summary>
    /// <para> Провал, так как нет доступных отмычек. </para>
    /// </summary>
    IEnumerator FailedLockNoLockpicks()
    {
        yield return new WaitForSeconds(1f);
        gameManager.playerInventory.CloseLockPick();
    }

    /// <summary>
    /// <para> Сброс отмычки. </para>
    /// <para> Устанавливаются параметры отмычки в первоначальные. </para>
    /// </summary>
    public void ResetLock()
    {
        foreach(CLockerSlider slider in sliders)
        {
            slider.Reset(); // Перезагружаются все слайдеры.
        }
        // Restores the start state: slider 0, no move in progress and a closed box.
        lockpickPosition = 0;
        lockpickObject.transform.localPosition = positions[lockpickPosition];
        lockpickDestination = positions[lockpickPosition];
        lockpickMoveLock = false;
        lerpTimer = 0f;
        // The break counter is cleared on every reset, including each enable.
        tries = 0; // Сбрасываем сломанные отмычки.
        lockerObject.transform.localPosition = lockerClosedPosition; // Установка позиции короба в закрытую.
        if (FMODEventInstance_sound_error.isValid())
        {
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
        Game.GlobalComponent.TypeOfSound.Error); // И воспроизводим звук в позиции объекта менеджера.
            FMODEventInstance_sound_error.start(); // Запускаем звук.
        }
        cameraAnimator.SetTrigger("FlyIn"); // Запускает анимация камеры для перехода к коробу взломщику.
    }

    /// <summary>
    /// <para> Нажатие на кнопку для перемещения отмычки - с сенсорных кнопок. </para>
    /// </summary>
    /// <param name="right"> Двигаться вправо. </param>
    public void MoveLocker(bool right)
    {
        if (availableLockpicks <= 0)
        {
            return;
        }
        // The lockpick cannot change position while it is moving or while its current slider is
        // sliding.
        if (!lockpickMoveLock && !sliders[lockpickPosition].slideUP && !sliders[lockpickPosition].slideDown)
        {
            // positions must hold at least 4 entries, since the index can reach 3.
            if (right && lockpickPosition < 3) // Если до этого не движение и нет движения слайдеров, и сторона передвижения вперед и больше 2 позиции.
            {
                lerpTimer = 0f;
                lockpickMoveLock = true;
                lockpickPosition++; // Передвигается на 1 позицию следующую.
                lockpickDestination = positions[lockpickPosition]; // Устанавливается позиция назначения на следующую позицию в позициях.
                if (FMODEventInstance_sound_move.isValid())
                {
                    FMODEventInstance_sound_move.start(); // Запускаем звук с эмиттера.
                }
            }
            else if (!right && lockpickPosition > 0) // Если слева от отмычки есть позиции и если нет движения слайдеров.
            {
                lerpTimer = 0f;
                lockpickMoveLock = true;
                lockpickPosition--; // Передвигается на 1 позицию назад.
                lockpickDestination = positions[lockpickPosition]; // Устанавливается позиция назначения на следующую позицию в позициях.
                if (FMODEventInstance_sound_move.isValid())
                {
                    FMODEventInstance_sound_move.start(); // Запускаем звук с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                Game.GlobalComponent.TypeOfSound.Pick_sound); // И воспроизводим звук в позиции объекта менеджера.
                }
            }
        }
        else if (Vector3.Distance(lockpickDestination, lockpickObject.transform.localPosition) < 0.01f) // Если позиция отмычки уже в передвигаемой позиции.
        {
            lockpickMoveLock = false;
        }
        else // Плавное передвижение отмычки.
        {
            // lerpTimer rises by 10 per second, so after about 0.1 s the Lerp factor reaches 1 and
            // the lockpick snaps to the target. Lerp clamps factors above 1.
            lerpTimer += Time.deltaTime * 10f;
            lockpickObject.transform.localPosition = Vector3.Lerp(lockpickObject.transform.localPosition, lockpickDestination, lerpTimer);
        }
    }

    /// <summary>
    /// <para> Передвижение отмычки. Плавное передвижение отмычки из позиции. </para>
    /// </summary>
    private void LockPickMove()
    {
        if (availableLockpicks <= 0)
        {
            return;
        }
        // Same stepping rules as MoveLocker, but driven by the Horizontal axis.
        if (!lockpickMoveLock && !sliders[lockpickPosition].slideUP && !sliders[lockpickPosition].slideDown)
        {
            if (h > 0.5 && lockpickPosition < 3) // Если до этого не движение и нет движения слайдеров, и сторона передвижения вперед и больше 2 позиции.
            {
                lerpTimer = 0f;
                lockpickMoveLock = true;
                lockpickPosition++; // Передвигается на 1 позицию следующую.
                lockpickDestination = positions[lockpickPosition]; // Устанавливается позиция назначения на следующую позицию в позициях.
                if (FMODEventInstance_sound_move.isValid())
                {
                    FMODEventInstance_sound_move.start(); // Запускаем звук с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                Game.GlobalComponent.TypeOfSound.Pick_sound); // И воспроизводим звук в позиции объекта менеджера.
                }
            }
            else if (h < -0.5 && lockpickPosition > 0) // Если слева от отмычки есть позиции и если нет движения слайдеров.
            {
                lerpTimer = 0f;
                lockpickMoveLock = true;
                lockpickPosition--; // Передвигается на 1 позицию назад.
                lockpickDestination = positions[lockpickPosition]; // Устанавливается позиция назначения на следующую позицию в позициях.
                if (FMODEventInstance_sound_move.isValid())
                {
                    FMODEventInstance_sound_move.start(); // Запускаем звук с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                Game.GlobalComponent.TypeOfSound.Pick_sound); // И воспроизводим звук в позиции объекта менеджера.
                }
            }
        }
        else if (h < 0.1 && h > -0.1 && Vector3.Distance(lockpickDestination, lockpickObject.transform.localPosition) < 0.01f) // Если позиция отмычки уже в передвигаемой позиции.
        {
            lockpickMoveLock = false;
        }
        else // Плавное передвижение отмычки.
        {
            lerpTimer += Time.deltaTime * 10f;
            lockpickObject.transform.localPosition = Vector3.Lerp(lockpickObject.transform.localPosition, lockpickDestination, lerpTimer);
        }
    }

    /// <summary>
    /// <para> Передвижение слайдера вверх. </para>
    /// </summary>
    public void MoveSliderUp()
    {
        if (availableLockpicks <= 0)
        {
            return;
        }
        // A slider that is already locked cannot be started again.
        if (!sliders[lockpickPosition].slideUP && !sliders[lockpickPosition].slideDown && !sliders[lockpickPosition].locked) // Запуск движения вверх, если не движется нынешний слайдер и ниодин не закрыт.
        {
            sliders[lockpickPosition].slideUP = true;
            lockpickAnimator.SetTrigger("Jump"); // Запуск анимации прыжка.
            if (FMODEventInstance_sound_try.isValid())
            {
                FMODEventInstance_sound_try.start(); // Запуск звука с эмиттера.
                Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
            Game.GlobalComponent.TypeOfSound.Sound_try); // И воспроизводим звук в позиции объекта менеджера.
            }
            // Blocks input for 0.5 s after each start, so a single press cannot trigger repeated
            // actions.
            StartCoroutine(LockInteraction(0.5f));
        }
    }

    /// <summary>
    /// <para> Передвижение слайдера в зависимости от нажатий кнопок. </para>
    /// </summary>
    private void SliderMove()
    {
        if (availableLockpicks <= 0)
        {
            return;
        }
        if (!sliders[lockpickPosition].slideUP && !sliders[lockpickPosition].slideDown && !sliders[lockpickPosition].locked) // Запуск движения вверх, если не движется нынешний слайдер и ниодин не закрыт.
        {
            // Either vertical axis starts the slider; VerticalA and Vertical are alternatives.
            if (vR > 0.5 || v > 0.5)
            {
                sliders[lockpickPosition].slideUP = true;
                lockpickAnimator.SetTrigger("Jump"); // Запуск анимации прыжка.
                if (FMODEventInstance_sound_try.isValid())
                {
                    FMODEventInstance_sound_try.start(); // Запуск звука с эмиттера.
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(gameObject.transform.position,
                Game.GlobalComponent.TypeOfSound.Sound_try); // И воспроизводим звук в позиции объекта менеджера.
                }
                StartCoroutine(LockInteraction(0.5f));
            }
        }
    }

    /// <summary>
    /// <para> Ждёт, пока обработает анимацию открытия короба. </para>
    /// <para> Далее сообщает инвентарю игрока об открытом замке. </para>
    /// </summary>
    IEnumerator LockIsOpened()
    {
        // The 1 s wait gives the fly-out animation time to play before the inventory is notified.
        yield return new WaitForSeconds(1f); // Ждёт окончание анимации.
        gameManager.playerInventory.LockUnlocked(); // Вызов метода об успешно завершении задания по открытию замков.
    }

    /// <summary>
    /// Several of these coroutines can overlap. The first one to finish clears the lock, even if a
    /// longer one is still running.
    /// </summary>
    IEnumerator LockInteraction(float timer)
    {
        interactionLocked = true;
        yield return new WaitForSeconds(timer);
        interactionLocked = false;
    }
}
