/*
 * Drives the main camera of a quest field from touch and mouse input, and lets a long press send
 * the player's characters to a gather point. Each frame, while cameraStatus is 4, Update turns raw
 * touches into one gesture code (swipe, double tap, pinch or long press) through Touch and
 * SetTouchStatus, and TouchListener starts the matching action. Pans are queued in
 * camera_move_amount and eased out by Move, while Homing and ManualZoom move the transform
 * directly; LimitCameraPostion then clamps the result to bounds set by Initialize. Only one
 * gesture runs at a time, because touch_status must be back at 0 before a new code is accepted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 
using System.Linq;
using System.Diagnostics;

public class CameraController : MonoBehaviour {
    public QuestManager questManager;
    public GameObject go_character_gather_mark;
    GameObject go_range_selection_arrow;
    public Camera cp_main_camera, cp_ui_camera;
    /// <summary>
    /// Update does nothing unless this is 4; other code sets it through SetCameraStatus.
    /// </summary>
    public int cameraStatus;
    Vector3 camera_position_pointer = new Vector3();
    Vector3 camera_pointer = new Vector3();
    /// <summary>
    /// 0 routes touches to gesture detection in Touch, 1 routes them to the mouse-drawn court
    /// selection; OnCourtSelectButton sets 1 and the selection coroutine sets it back to 0.
    /// </summary>
    public int touch_switch_status;
    GameObject select_switch_button = null;
    public int select_status;
    /// <summary>
    /// Current gesture code: 0 idle, 1 unselect, 2 auto zoom, 3 single swipe, 4 pinch, 5 gather
    /// long press. It stays set until the action it started calls ResetTouchStatus.
    /// </summary>
    int touch_status;
    int screen_touch_count;
    bool single_swipe_flag;
    Vector3 first_tap_position;
    bool double_swipe_flag;
    bool single_long_touch_flag;
    int zoom_status;
    bool manual_zoom_flag;
    float previousRealtime;
    float deltaRealtime;
    int single_touch_finger_id;
    Touch single_touch;
    public bool camera_lock;
    /// <summary>
    /// Both stopwatches time the 400 ms tap window that starts at the first touch in
    /// touch_list_in_time.
    /// </summary>
    System.Diagnostics.Stopwatch sw_touch_double_tap;
    System.Diagnostics.Stopwatch sw_touch_single_long_tap;
    public Camera labelCamera;
    /// <summary>
    /// Set when a long press starts gather placement; the swipe finger's release in Touch reads it
    /// to run CharacterGather, and the gather coroutine stops once it is cleared.
    /// </summary>
    public static bool character_gather_flag = false;
    /// <summary>
    /// Finds the UI camera by the "UICamera" tag, so an object with that tag and a Camera must
    /// exist. In GamePlayMode 2 the camera starts locked, which disables Homing, Move and
    /// ManualZoom.
    /// </summary>
    void Awake() {
        cp_main_camera = gameObject.GetComponent<Camera>();
        camera_position_pointer = cp_main_camera.transform.position;
        sw_touch_double_tap = new System.Diagnostics.Stopwatch();
        sw_touch_single_long_tap = new System.Diagnostics.Stopwatch();
        cp_ui_camera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        if (GameManager.GamePlayMode == 2) {
            camera_lock = true;
        }
        labelCamera.transform.parent = this.transform;
    }
    /// <summary>
    /// Default bounds; Initialize replaces them from the field size, and the y pair keeps camera
    /// height between 12 and 30.
    /// </summary>
    float limit_max_position_x = 30;
    float limit_min_position_x = -30;
    float limit_max_position_y = 30;
    float limit_min_position_y = 12;
    float limit_max_position_z = 30;
    float limit_min_position_z = -30;
    /// <summary>
    /// Pending pan that Move eases out over several frames; its sign is opposite to the direction
    /// the camera travels, since Move subtracts it.
    /// </summary>
    Vector3 camera_move_amount = Vector3.zero;
    float camera_speed = 16f;
    bool range_selection = true;
    /// <summary>
    /// Finger ids that began on a UI collider; while any of them is down, CheckIgnoreTouch makes
    /// Update skip all camera work.
    /// </summary>
    List<int> touched_ui_list = new List<int>();
    List<int> screen_touch_ids = new List<int>();
    Vector3 adjust_single_swipe_amount = Vector3.zero;
    Vector3 accumulate_misc_position = Vector3.zero;

    float PINCH_AMOUNT = 0.1f;
    float ZOOM_AMOUNT = 3f;
    Vector2 first_touch_screen_position = Vector2.zero;
    /// <summary>
    /// Finger ids that began inside the current tap window; two entries (two fingers, or the same
    /// finger tapping twice) mean a double tap.
    /// </summary>
    List<int> touch_list_in_time = new List<int>();
    /// <summary>
    /// Finger ids that began on one of the player's own characters; while non-empty, camera
    /// gestures, pinch zoom and two-finger panning are suspended.
    /// </summary>
    List<int> touch_list_character = new List<int>();
    List<int> double_touch_finger_id_list = new List<int>();
    Vector3 character_gather_mark_position;

    /// <summary>
    /// Order matters: gestures are classified first, then direct zoom and panning run, then eased
    /// movement, and clamping comes last so every change made this frame stays within bounds.
    /// </summary>
    void Update() {
        if (this.cameraStatus != 4) {
            return;
        }
        UpdateLabelCamera();
        // Real time is used instead of Time.deltaTime, so panning speed does not depend on
        // Time.timeScale.
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        this.deltaRealtime = realtimeSinceStartup - this.previousRealtime;
        this.previousRealtime = realtimeSinceStartup;
        if (this.cameraStatus != 5) {
            // A touch held on the UI skips the rest of Update, including eased movement and
            // clamping, for that frame.
            if (!this.CheckIgnoreTouch()) {
                return;
            }
            switch (this.touch_switch_status) {
                case 0:
                    this.Touch();
                    break;
                case 1:
                    this.RangeSelection();
                    break;
            }
        }
        if (!this.CheckCharacterControll()) {
            this.ManualZoom();
            this.DoubleSwipe();
        }
        this.Homing();
        this.Move();
        this.AdjustZoom();
        LimitCameraPostion();
    }

    /// <summary>
    /// In any mode other than 2 the prefab reference is replaced by a hidden instance parented
    /// under the quest manager; this must happen before a long press shows the mark.
    /// </summary>
    public void SetQuestManager(QuestManager _quest_manager) {
        this.questManager = _quest_manager;
        if (GameManager.GamePlayMode != 2) {
            this.go_character_gather_mark = (GameObject)Instantiate(this.go_character_gather_mark);
            this.go_character_gather_mark.transform.parent = this.questManager.transform;
            this.go_character_gather_mark.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the main camera's pose and field of view each frame so labels drawn by labelCamera
    /// line up with the scene.
    /// </summary>
    public void UpdateLabelCamera() {
        this.labelCamera.transform.position = this.cp_main_camera.transform.position;
        this.labelCamera.transform.rotation = this.cp_main_camera.transform.rotation;
        this.labelCamera.transform.localScale = this.cp_main_camera.transform.localScale;
        this.labelCamera.fieldOfView = this.cp_main_camera.fieldOfView;
    }

    /// <summary>
    /// Bounds grow with the field grid at 1.4 units per cell; a 20-column, 10-row field gives x in
    /// [-14, 14] and z in [-7, 7].
    /// </summary>
    public void Initialize(FieldData _field_data) {
        float half_width = _field_data.col_count / 2f * 1.4f;
        float half_height = _field_data.row_count / 2f * 1.4f;
        this.limit_max_position_x = half_width;
        this.limit_min_position_x = -half_width;
        this.limit_max_position_y = 30;
        this.limit_min_position_y = 12;
        this.limit_max_position_z = half_height;
        this.limit_min_position_z = -half_height;
    }

    /// <summary>
    /// Clamps y first, because the allowed x and z ranges shift by y/1.4: x is kept in [min_x +
    /// y/1.4, max_x + y/1.4] and z in [min_z - y/1.4, max_z - y/1.4]. With y 14 and half width 14,
    /// x is clamped to [-4, 24].
    /// </summary>
    public void LimitCameraPostion() {
        float reference_position_x = 0;
        float reference_position_y = 0;
        float reference_position_z = 0;
        reference_position_y = this.limit_max_position_y < this.cp_main_camera.transform.position.y ? this.limit_max_position_y : this.cp_main_camera.transform.position.y;
        reference_position_y = this.limit_min_position_y > reference_position_y ? this.limit_min_position_y : reference_position_y;
        reference_position_x = this.limit_max_position_x + (reference_position_y / 1.4f) < this.cp_main_camera.transform.position.x ? this.limit_max_position_x + (reference_position_y / 1.4f) : this.cp_main_camera.transform.position.x;
        reference_position_x = this.limit_min_position_x + (reference_position_y / 1.4f) > reference_position_x ? this.limit_min_position_x + (reference_position_y / 1.4f) : reference_position_x;
        reference_position_z = this.limit_max_position_z - (reference_position_y / 1.4f) < this.cp_main_camera.transform.position.z ? this.limit_max_position_z - (reference_position_y / 1.4f) : this.cp_main_camera.transform.position.z;
        reference_position_z = this.limit_min_position_z - (reference_position_y / 1.4f) > reference_position_z ? this.limit_min_position_z - (reference_position_y / 1.4f) : reference_position_z;
        this.cp_main_camera.transform.position = new Vector3(reference_position_x, reference_position_y, reference_position_z);
    }

    public void SetCameraStatus(int _camera_status) {
        this.cameraStatus = _camera_status;
    }

    /// <summary>
    /// Clamps only the height to the y limits.
    /// </summary>
    void AdjustZoom() {
        if (this.limit_max_position_y < this.cp_main_camera.transform.position.y) {
            this.cp_main_camera.transform.position = new Vector3(this.cp_main_camera.transform.position.x, this.limit_max_position_y, this.cp_main_camera.transform.position.z);
        }
        if (this.limit_min_position_y > this.cp_main_camera.transform.position.y) {
            this.cp_main_camera.transform.position = new Vector3(this.cp_main_camera.transform.position.x, this.limit_min_position_y, this.cp_main_camera.transform.position.z);
        }
    }

    /// <summary>
    /// Classifies this frame's touches into at most one gesture code. Character touches are checked
    /// first, then a two-finger hold, then per-touch swipe, release and tap timing.
    /// </summary>
    void Touch() {
        foreach (Touch t in Input.touches) {
            if (t.phase == TouchPhase.Began) {
                if (this.Select(t)) {
                    this.touch_list_character.Add(t.fingerId);
                }
            }
            if (t.phase == TouchPhase.Ended) {
                if (this.touch_list_character.Contains(t.fingerId)) {
                    this.touch_list_character.Remove(t.fingerId);
                }
            }
        }
        // While a finger is held on an own character, the rest of gesture detection is skipped.
        if (this.CheckCharacterControll()) {
            return;
        }
        // ダブルタッチの判定スタート
        foreach (Touch t in Input.touches) {
            if (t.phase == TouchPhase.Began) {
                this.screen_touch_ids.Add(t.fingerId);
                // Only the first two fingers to begin are paired; if either is released the pair
                // is cleared and pairing starts over.
                if (this.double_touch_finger_id_list.Count < 2) {
                    this.double_touch_finger_id_list.Add(t.fingerId);
                }
                this.screen_touch_count++;
            }
            if (t.phase == TouchPhase.Ended) {
                if (this.double_touch_finger_id_list.Contains(t.fingerId)) {
                    this.double_touch_finger_id_list = new List<int>();
                }
                if (this.screen_touch_ids.Contains(t.fingerId)) {
                    this.screen_touch_ids.Remove(t.fingerId);
                    this.screen_touch_count--;
                }
            }
        }
        // Both paired fingers still down means a pinch, which also cancels any pending tap window.
        if (this.double_touch_finger_id_list.Count == 2) {
            if (this.screen_touch_ids.Contains(this.double_touch_finger_id_list[0]) && this.screen_touch_ids.Contains(this.double_touch_finger_id_list[1])) {
                this.SetTouchStatus(4);
                this.touch_list_in_time = new List<int>();
                this.sw_touch_double_tap.Stop();
                this.sw_touch_double_tap.Reset();
                return;
            } else {
                this.double_touch_finger_id_list = new List<int>();
            }
        }

        // ダブルタッチの判定終わり
        foreach (Touch t in Input.touches) {
            switch (t.phase) {
                case TouchPhase.Began:
                    // A tap on an own character ends classification for this frame.
                    if (this.Select(t)) {
                        return;
                    }
                    // The first touch of a window starts both timers and records the camera
                    // position and screen point that Homing later measures the drag from; the
                    // screen point is read from touch index 0.
                    if (this.touch_list_in_time.Count == 0) {
                        this.sw_touch_single_long_tap.Start();
                        this.sw_touch_double_tap.Start();
                        this.first_tap_position = this.cp_main_camera.transform.position;
                        this.first_touch_screen_position = Input.GetTouch(0).position;
                    }
                    this.touch_list_in_time.Add(t.fingerId);
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Moved:
                    // This distance equals the length of deltaPosition, so a finger moving more
                    // than 3 pixels in one frame becomes a single swipe.
                    if (3 < Vector2.Distance(t.position, t.position + t.deltaPosition) && this.touch_list_in_time.Contains(t.fingerId)) {
                        this.single_touch_finger_id = t.fingerId;
                        this.SetTouchStatus(3);
                        this.touch_list_in_time = new List<int>();
                        this.sw_touch_single_long_tap.Stop();
                        this.sw_touch_single_long_tap.Reset();
                        this.sw_touch_double_tap.Stop();
                        this.sw_touch_double_tap.Reset();
                        return;
                    }
                    break;
                case TouchPhase.Ended:
                    // Releasing the tracked finger ends a swipe or long press. Because the id is
                    // reset to 0, releasing finger 0 also enters this branch. Only the long-tap
                    // timer is stopped here, so the double-tap timer keeps measuring the window.
                    if (this.single_touch_finger_id == t.fingerId) {
                        this.accumulate_misc_position = Vector3.zero;
                        this.single_swipe_flag = false;
                        this.single_touch_finger_id = 0;
                        // A release after a long press sends the characters to the mark; any other
                        // release frees touch_status for the next gesture.
                        if (character_gather_flag) {
                            this.CharacterGather();
                            character_gather_flag = false;
                        } else {
                            this.ResetTouchStatus();
                        }
                        this.sw_touch_single_long_tap.Stop();
                        this.sw_touch_single_long_tap.Reset();
                        this.single_long_touch_flag = false;
                    }
                    break;
                case TouchPhase.Canceled:
                    break;
            }
        }

        // Two touches inside one window trigger auto zoom, except in GamePlayMode 2, where the
        // double tap is dropped.
        if (2 <= this.touch_list_in_time.Count) {
            this.touch_list_in_time = new List<int>();
            this.sw_touch_single_long_tap.Stop();
            this.sw_touch_single_long_tap.Reset();
            this.sw_touch_double_tap.Stop();
            this.sw_touch_double_tap.Reset();
            if (GameManager.GamePlayMode == 2) {
                return;
            }
            this.SetTouchStatus(2);
            return;
        }
        // A window older than 400 ms with exactly one touch still tracked becomes a long press
        // that starts gather placement; with more or none, the window is simply cleared.
        if (400 < this.sw_touch_single_long_tap.Elapsed.TotalMilliseconds && !this.single_long_touch_flag) {
            if (GameManager.GamePlayMode == 2) {
                this.touch_list_in_time = new List<int>();
                this.sw_touch_single_long_tap.Stop();
                this.sw_touch_single_long_tap.Reset();
                this.sw_touch_double_tap.Stop();
                this.sw_touch_double_tap.Reset();
                return;
            }
            if (this.touch_list_in_time.Count == 1) {
                this.single_touch_finger_id = this.touch_list_in_time[0];
                this.single_long_touch_flag = true;
                character_gather_flag = true;
                this.SetTouchStatus(5);
            }
            this.touch_list_in_time = new List<int>();
            this.sw_touch_single_long_tap.Stop();
            this.sw_touch_single_long_tap.Reset();
            this.sw_touch_double_tap.Stop();
            this.sw_touch_double_tap.Reset();
            return;
        }
        // Reached when the long-tap timer was stopped by a release but the double-tap timer ran
        // past 400 ms, which closes a window that got no second tap.
        if (400 < this.sw_touch_double_tap.Elapsed.TotalMilliseconds && !this.single_long_touch_flag) {
            if (GameManager.GamePlayMode == 2) {
                this.touch_list_in_time = new List<int>();
                this.sw_touch_single_long_tap.Stop();
                this.sw_touch_single_long_tap.Reset();
                this.sw_touch_double_tap.Stop();
                this.sw_touch_double_tap.Reset();
                return;
            }
            this.touch_list_in_time = new List<int>();
            this.sw_touch_single_long_tap.Stop();
            this.sw_touch_single_long_tap.Reset();
            this.sw_touch_double_tap.Stop();
            this.sw_touch_double_tap.Reset();
            return;
        }
    }

    /// <summary>
    /// Ignores the request unless no gesture is active, so the first gesture detected wins until
    /// its action resets the status.
    /// </summary>
    void SetTouchStatus(int _touch_status) {
        if (this.touch_status != 0) {
            return;
        }
        this.touch_status = _touch_status;
        this.TouchListener(this.touch_status);
    }

    /// <summary>
    /// Returns false while any finger that began over a UI collider is still down. The ray uses the
    /// UI camera and no layer mask, so any collider it hits counts.
    /// </summary>
    bool CheckIgnoreTouch() {
        foreach (Touch t in Input.touches) {
            switch (t.phase) {
                case TouchPhase.Began:
                    Ray ray1 = this.cp_ui_camera.ScreenPointToRay(t.position);
                    RaycastHit hitInfo1;
                    if (Physics.Raycast(ray1, out hitInfo1, Mathf.Infinity)) {
                        this.touched_ui_list.Add(t.fingerId);
                    }
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Ended:
                    if (this.touched_ui_list.Contains(t.fingerId)) {
                        this.touched_ui_list.Remove(t.fingerId);
                    }
                    break;
                case TouchPhase.Canceled:
                    if (this.touched_ui_list.Contains(t.fingerId)) {
                        this.touched_ui_list.Remove(t.fingerId);
                    }
                    break;
            }
        }
        if (0 < this.touched_ui_list.Count) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Code 0 has no action, and any code not listed here is ignored.
    /// </summary>
    void TouchListener(int _touch_status) {
        switch (_touch_status) {
            case 0:
                break;
            case 1:
                this.CharacterUnselectAll();
                break;
            case 3:
                this.SingleSwipe();
                break;
            case 5:
                StartCoroutine(this.SelectCharacterGatherPosition());
                break;
            case 2:
                this.AutoZoom();
                break;
            case 4:
                this.Pinch();
                break;
        }
    }

    /// <summary>
    /// Returns whether the current gesture code equals the argument.
    /// </summary>
    bool CheckTouchStatus(int _touch_status) {
        return this.touch_status == _touch_status ? true : false;
    }

    void ResetTouchStatus() {
        this.touch_status = 0;
    }

    /// <summary>
    /// Treats the argument as a ground point and places the camera at its current height, shifted
    /// +y/1.4 in x and -y/1.4 in z. With height 21 and target (0, 0, 0) the camera goes to (15, 21,
    /// -15).
    /// </summary>
    public void SetCameraPosition(Vector3 _position) {
        float half_y = this.cp_main_camera.transform.position.y / 1.4f;
        float half_y_reverse = -this.cp_main_camera.transform.position.y / 1.4f;
        _position = new Vector3(_position.x + (half_y), this.cp_main_camera.transform.position.y, _position.z + (half_y_reverse));
        this.cp_main_camera.transform.position = _position;
    }

    /// <summary>
    /// Ignored while an earlier pan is still pending. The pending amount is current position minus
    /// target, because Move subtracts it.
    /// </summary>
    public void PointMove(Vector3 _position, float _camera_speed = 16f) {
        if (this.camera_move_amount != Vector3.zero) {
            return;
        }
        this.camera_speed = _camera_speed;
        float half_y = this.cp_main_camera.transform.position.y / 1.4f;
        float half_y_reverse = -this.cp_main_camera.transform.position.y / 1.4f;
        _position = new Vector3(_position.x + (half_y), this.cp_main_camera.transform.position.y, _position.z + (half_y_reverse));
        this.camera_move_amount += this.cp_main_camera.transform.position - _position;
    }

    /// <summary>
    /// Height is dropped so queued pans never change zoom.
    /// </summary>
    public void AddCameraMoveAmount(Vector3 _camera_move_amount) {
        _camera_move_amount.y = 0;
        this.camera_move_amount += _camera_move_amount;
    }

    /// <summary>
    /// During a single swipe, moves the camera so the ground under the drag follows the finger. The
    /// finger's offset from where the drag started is applied around the screen center, both points
    /// are raycast onto layer 9, and their ground difference is subtracted from the camera position
    /// saved when the drag began.
    /// </summary>
    void Homing() {
        if (!this.single_swipe_flag) {
            return;
        }
        if (this.camera_lock) {
            return;
        }
        foreach (Touch t in Input.touches) {
            if (this.single_touch_finger_id != t.fingerId) {
                continue;
            }
            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            int field_mask = 1 << 9;
            Ray click_ray = this.cp_main_camera.ScreenPointToRay(t.position - this.first_touch_screen_position + center);
            RaycastHit click_hit;
            Physics.Raycast(click_ray, out click_hit, Mathf.Infinity, field_mask);

            Ray center_ray = this.cp_main_camera.ScreenPointToRay(center);
            RaycastHit center_hit;
            Physics.Raycast(center_ray, out center_hit, Mathf.Infinity, field_mask);

            Vector3 move_amount = click_hit.point - center_hit.point;
            move_amount.y = 0;
            // The saved position takes the current height so a zoom during the drag is kept.
            this.first_tap_position.y = this.cp_main_camera.transform.position.y;
            this.cp_main_camera.transform.position = first_tap_position - move_amount;
        }
    }

    /// <summary>
    /// Eases the pending pan out: each frame removes the fraction camera_speed * deltaRealtime of
    /// what remains. At speed 16 and 1/60 s per frame about 27 percent goes each frame.
    /// </summary>
    void Move() {
        if (this.camera_lock) {
            return;
        }
        // Once less than 0.05 remains, the pan is dropped and speed returns to the default 16 that
        // PointMove may have changed.
        if (0.05f > this.GetDistance(Vector3.zero, this.camera_move_amount)) {
            this.camera_move_amount = Vector3.zero;
            this.camera_speed = 16f;
            return;
        }
        this.cp_main_camera.transform.position -= this.camera_move_amount * this.camera_speed * this.deltaRealtime;
        this.camera_move_amount -= this.camera_move_amount * this.camera_speed * this.deltaRealtime;
    }

    float GetDistance(Vector3 axis_a, Vector3 axis_b) {
        return Vector3.Distance(axis_a, axis_b);
    }

    /// <summary>
    /// True when the camera is more than 0.1 units from camera_position_pointer.
    /// </summary>
    bool CheckDistance() {
        if (0.1f < this.GetDistance(this.cp_main_camera.transform.position, this.camera_position_pointer)) {
            return true;
        }
        return false;
    }

    bool CheckCharacterControll() {
        if (0 < this.touch_list_character.Count) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raycasts on layer 14 and reads CharacterManager from the hit collider's parent; true only
    /// when that character belongs to the current player.
    /// </summary>
    bool Select(Touch _touch) {
        Ray ray = this.cp_main_camera.ScreenPointToRay(_touch.position);

        int mask_layer = 1 << 14;

        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, mask_layer)) {
            CharacterManager hit_character = hitInfo.collider.transform.parent.gameObject.GetComponent<CharacterManager>();
            if (GameManager.playerStatus.ID == hit_character.characterData.PlayerID) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts a drag: Homing will now follow the finger, and the pending pan is seeded from how far
    /// the camera has drifted from first_tap_position.
    /// </summary>
    void SingleSwipe() {
        this.accumulate_misc_position = Vector3.zero;
        this.camera_move_amount = -(this.cp_main_camera.transform.position - this.first_tap_position);
        this.single_swipe_flag = true;
    }

    /// <summary>
    /// The range_selection flag keeps a second selection coroutine from starting until the running
    /// one finishes.
    /// </summary>
    void RangeSelection() {
        if (!this.range_selection) {
            return;
        }
        this.range_selection = false;
        this.StartCoroutine("RangeSelectionCoroutine");
    }

    /// <summary>
    /// Shows a marker and records the ground point under the mouse on layer 9, lifted to y 0.1,
    /// every frame from the start rather than only while a button is held. Releasing mouse button 0
    /// unselects all characters, passes the recorded path to Utils.CourtSelectCheck with the
    /// player's Characters object, removes the marker and returns input to gesture mode.
    /// </summary>
    IEnumerator RangeSelectionCoroutine() {
        List<Vector3> _court_positions = new List<Vector3>();
        bool _torriger = false;
        while (true) {
            if (!_torriger) {
                this.go_range_selection_arrow = (GameObject)Instantiate(Resources.Load("Contents/Models/Common/Arrow/Sphere"));
                this.go_range_selection_arrow.transform.parent = this.transform;
                _torriger = true;
            }

            if (_torriger) {
                Ray _ray = this.cp_main_camera.ScreenPointToRay(Input.mousePosition);
                int _mask_layer = 1 << 9;
                RaycastHit _hit;
                if (Physics.Raycast(_ray, out _hit, Mathf.Infinity, _mask_layer)) {
                    Vector3 _tmp_hit_point = _hit.point;
                    _tmp_hit_point = new Vector3(_tmp_hit_point.x, 0.1f, _tmp_hit_point.z);
                    this.go_range_selection_arrow.transform.position = _tmp_hit_point;
                    if (_court_positions.Count == 0) {
                        _court_positions.Add(_tmp_hit_point);
                    } else {
                        _court_positions.Add(_tmp_hit_point);
                    }
                }
            }
            if (Input.GetMouseButtonUp(0)) {
                if (_torriger) {
                    this.CharacterUnselectAll();
                    this.range_selection = true;
                    Utils.CourtSelectCheck(_court_positions, GameObject.Find("Player" + GameManager.playerStatus.ID + "/Characters"));
                    Destroy(this.go_range_selection_arrow);
                    this.touch_switch_status = 0;
                    StopCoroutine("RangeSelectionCoroutine");
                }
            }
            // A zero-second wait resumes the coroutine on a later frame.
            yield return new WaitForSeconds(0);
        }
    }

    /// <summary>
    /// Follows the long-press finger each frame and places the gather mark on the point it hits on
    /// the "FieldBase" layer, clamped into the field by AdjustIfOutOfField. It ends when the ray
    /// misses or character_gather_flag is cleared.
    /// </summary>
    IEnumerator SelectCharacterGatherPosition() {
        Vector3 last_point = Vector3.zero;

        while (true) {
            Vector2 single_long_touch_position = new Vector2();
            foreach (Touch touch in Input.touches) {
                if (touch.fingerId == this.single_touch_finger_id) {
                    single_long_touch_position = touch.position;
                }
            }
            // A zero vector means the tracked finger was not found this frame, so the mark is left
            // where it is.
            if (Vector2.zero != single_long_touch_position) {
                Ray ray = UnityEngine.Camera.main.ScreenPointToRay(single_long_touch_position);
                int layerMask = 1 << LayerMask.NameToLayer("FieldBase");
                RaycastHit hitInfo;
                if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, layerMask)) {
                    Vector3 current_point = hitInfo.point;
                    if (Vector3.zero == last_point) {
                        last_point = hitInfo.point;
                    }
                    Vector3 character_gather_mark_last_position = this.character_gather_mark_position;
                    character_gather_mark_position = QuestData.QuestFieldPartsManager.AdjustIfOutOfField(hitInfo.point);
                    // A finger in the outer 20 percent of the screen pans the camera 0.6 units in
                    // the direction the finger moved over the ground; a finger held still adds
                    // nothing, since normalizing a zero vector gives zero.
                    if (
                        Screen.width * 0.8f < single_long_touch_position.x
                        || Screen.width * 0.2f > single_long_touch_position.x
                        || Screen.height * 0.8f < single_long_touch_position.y
                        || Screen.height * 0.2f > single_long_touch_position.y
                    ) {
                        this.AddCameraMoveAmount((last_point - current_point).normalized * 0.6f);
                    }
                    last_point = current_point;
                    this.go_character_gather_mark.transform.position = this.character_gather_mark_position;
                    // The start animation and sound play only when the mark first appears.
                    if (!go_character_gather_mark.activeSelf) {
                        go_character_gather_mark.SetActive(true);
                        go_character_gather_mark.GetComponent<CharacterGatherMark>().PlayStartAnimation();
                        GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_CHARACTER_GATHER);
                    }
                } else {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
            if (!character_gather_flag) {
                break;
            }
        }
    }

    /// <summary>
    /// Sends the current player's characters with ActiveFlag, InvokeFlag and SubsistenceFlag all
    /// true to a ring around the gather mark, clearing their targets and lock-ons first. It then
    /// frees touch_status, which the long press had set to 5.
    /// </summary>
    public void CharacterGather() {
        this.go_character_gather_mark.GetComponent<CharacterGatherMark>().PlayEndAnimation();

        List<CharacterManager> gathered_characters = 
            questManager.characterManagerList.Where(cm => {
                bool subsistence_flag = true;
                return GameManager.playerStatus.ID == cm.characterData.PlayerID
                && cm.characterData.ActiveFlag
                && cm.characterData.InvokeFlag
                && subsistence_flag == cm.characterData.SubsistenceFlag;
            }).ToList();
        

        Vector3 move_distance = Vector3.zero;
        float radius = 2;
        // INFO 戦闘には最大で6人表示
        int max_queue_charcter_count = 6;
        foreach (CharacterManager gathered_character in gathered_characters) {
            // Six slots at 60 degree steps on a radius of 2: DeckOrder 0 gets offset (2, 0, 0),
            // DeckOrder 1 gets (1, 0, 1.73), and orders six apart share a slot.
            float angle = (360 * gathered_character.characterData.DeckOrder) / max_queue_charcter_count;
            move_distance = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * radius, 0, Mathf.Sin(angle * Mathf.Deg2Rad) * radius);
            gathered_character.characterData.CharacterMoveTarget = null;
            gathered_character.characterData.ContactTarget = null;
            gathered_character.characterData.CharacterOnMoveLockOnTargetID = string.Empty;
            gathered_character.characterData.OnMoveContactCharacterID = string.Empty;
            gathered_character.characterData.CharacterLockOnBaseTargetID = string.Empty;
            gathered_character.characterData.CharacterLockOnTargetID = string.Empty;
            gathered_character.characterOptions.OpenGatherBalloon();
            gathered_character.characterData.CharacterActionType = (int)CharacterAction.COURTMOVE;
            gathered_character.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
            gathered_character.characterData.CharacterNewMovePointer = move_distance + this.character_gather_mark_position;
            gathered_character.SetMove((int)MoveType.RELOADED);
        }
        this.ResetTouchStatus();
    }

    /// <summary>
    /// Deselects every child under the Player{ID}/Characters object, then frees touch_status.
    /// </summary>
    public void CharacterUnselectAll() {
        GameObject go_characters = GameObject.Find("Player" + GameManager.playerStatus.ID + "/Characters");
        foreach (Transform transform in go_characters.transform) {
            CharacterManager character_manager = transform.gameObject.GetComponent<CharacterManager>();
            character_manager.Deselect();
        }
        this.ResetTouchStatus();
    }

    /// <summary>
    /// Picks the direction from the midpoint of the y limits (21 with the defaults): at or above it
    /// the camera descends, below it the camera rises.
    /// </summary>
    void AutoZoom() {
        float _amount = 0;
        if (this.zoom_status == 0) {
            if ((this.limit_max_position_y + this.limit_min_position_y) / 2 <= this.cp_main_camera.transform.position.y) {
                this.zoom_status = 1;
                _amount = this.ZOOM_AMOUNT;
            } else {
                this.zoom_status = 2;
                _amount = -this.ZOOM_AMOUNT;
            }
        }
        StartCoroutine("AutoZoomCoroutine", _amount);
    }

    /// <summary>
    /// Moves 3 units of height per frame until the next step would leave the y limits. From height
    /// 30 it runs 27, 24 and so on down to 12. The x and z shifts keep x - y/1.4 and z + y/1.4
    /// fixed, so the ground point used by SetCameraPosition stays put.
    /// </summary>
    IEnumerator AutoZoomCoroutine(float _amount) {
        while (true) {
            if (this.limit_max_position_y < this.cp_main_camera.transform.position.y - _amount) {
                break;
            }
            if (this.limit_min_position_y > this.cp_main_camera.transform.position.y - _amount) {
                break;
            }
            this.cp_main_camera.transform.position += new Vector3((-_amount / 1.4f), -_amount, (_amount / 1.4f));
            yield return new WaitForSeconds(0);
        }
        this.zoom_status = 0;
        this.ResetTouchStatus();
    }

    /// <summary>
    /// Enables pinch zoom and two-finger panning until the coroutine sees mouse button 0 released.
    /// </summary>
    void Pinch() {
        this.manual_zoom_flag = true;
        this.double_swipe_flag = true;
        StartCoroutine("PinchCoroutine");
    }

    IEnumerator PinchCoroutine() {
        while (true) {
            if (Input.GetMouseButtonUp(0)) {
                this.manual_zoom_flag = false;
                this.double_swipe_flag = false;
                break;
            }
            yield return new WaitForSeconds(0);
        }
        this.ResetTouchStatus();
    }

    /// <summary>
    /// With exactly two touches, returns 2 when they moved closer this frame, 1 when they moved
    /// apart, otherwise 0.
    /// </summary>
    int PinchType() {
        if (Input.touchCount == 2) {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            float old_distance = Vector2.Distance(t0.position - t0.deltaPosition, t1.position - t1.deltaPosition);
            float now_distance = Vector2.Distance(t0.position, t1.position);
            if (old_distance > now_distance) {
                return 2;
            } else if (old_distance < now_distance) {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Fingers spreading lower the camera and fingers closing raise it; a step that would leave the
    /// y limits is skipped, not shortened.
    /// </summary>
    void ManualZoom() {
        if (!this.manual_zoom_flag) {
            return;
        }
        if (this.camera_lock) {
            return;
        }
        int _zoom_type = this.PinchType();
        float _amount = this.ManualZoomAmount();
        switch (_zoom_type) {
            case 1:
                _amount = -_amount;
                break;
            case 2:
                _amount = _amount;
                break;
            case 0:
                _amount = 0;
                break;
        }
        if (this.limit_max_position_y < this.cp_main_camera.transform.position.y + _amount) {
            return;
        }
        if (this.limit_min_position_y > this.cp_main_camera.transform.position.y + _amount) {
            return;
        }
        this.cp_main_camera.transform.position += new Vector3(_amount, _amount, -_amount);
    }

    /// <summary>
    /// Changes under 10 pixels count as none; otherwise 0.02 units per pixel, so a 50-pixel change
    /// zooms by 1.
    /// </summary>
    float ManualZoomAmount() {
        if (Input.touchCount == 2) {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            float old_distance = Vector2.Distance(t0.position - t0.deltaPosition, t1.position - t1.deltaPosition);
            float now_distance = Vector2.Distance(t0.position, t1.position);
            if (10f > System.Math.Abs(old_distance - now_distance)) {
                return 0;
            }
            return System.Math.Abs(old_distance - now_distance) * 0.02f;
        }
        return 0;
    }

    /// <summary>
    /// Pans by the ground movement of the two-finger midpoint: the ray named _last_center_ray goes
    /// through this frame's midpoint and _center_ray through last frame's. Their difference is
    /// queued, so Move shifts the camera against the finger motion and the ground follows the
    /// fingers.
    /// </summary>
    void DoubleSwipe() {
        if (!this.double_swipe_flag) {
            return;
        }
        if (2 > Input.touchCount) {
            return;
        }
        Touch _t0 = Input.GetTouch(0);
        Touch _t1 = Input.GetTouch(1);
        Vector2 _touch_center = (_t0.position + _t1.position) / 2;
        Vector2 _last_touch_center = (_t0.position - _t0.deltaPosition + (_t1.position - _t1.deltaPosition)) / 2;
        int field_mask = 1 << 9;
        Ray _last_center_ray = this.cp_main_camera.ScreenPointToRay(_touch_center);
        RaycastHit _last_center_hit;
        Physics.Raycast(_last_center_ray, out _last_center_hit, Mathf.Infinity, field_mask);

        Ray _center_ray = this.cp_main_camera.ScreenPointToRay(_last_touch_center);
        RaycastHit _center_hit;
        Physics.Raycast(_center_ray, out _center_hit, Mathf.Infinity, field_mask);

        this.camera_move_amount += _last_center_hit.point - _center_hit.point;
        this.camera_move_amount.y = 0;
        // Records the position the camera will reach after the queued pan; CheckDistance compares
        // against it.
        this.camera_position_pointer = this.cp_main_camera.transform.position - this.camera_move_amount;
    }

    public void OnCourtSelectButton() {
        this.touch_switch_status = 1;
    }

    /// <summary>
    /// Reloads the scene at build index 0.
    /// </summary>
    public void OnReloadButton() {
        Application.LoadLevel(0);
    }
}
