/*
 * Tracks open BaseUI screens in one list and finds them by exact type. Add reuses a listed screen
 * or opens one through BaseUI.Open by type name; Close either removes and closes it or only hides
 * it and keeps it listed.
 */
using System.Collections.Generic;

public class GameUIMgr {
    public int awakeLayer;

    //ui集合
    List<BaseUI> m_UICollect = new List<BaseUI>();


    // 初始化函数
    public void Init() {

    }

    /// <summary>
    /// Compares exact runtime types, so a subclass of T is not found; returns the first match or
    /// null.
    /// </summary>
    public T Get<T>() where T : BaseUI {
        for (int i = 0; i < m_UICollect.Count; i++) {
            if (m_UICollect[i].GetType() == typeof(T)) {
                return m_UICollect[i] as T;
            }
        }
        return null;
    }

    public T Add<T>() where T : BaseUI {
        for (int i = 0; i < m_UICollect.Count; i++) {
            if (m_UICollect[i].GetType() == typeof(T)) {
                // A listed screen whose gameObject is gone is dropped so that a fresh one can be
                // opened below.
                if (m_UICollect[i].gameObject != null) {
                    m_UICollect[i].Show();
                    m_UICollect[i].add();
                    return m_UICollect[i] as T;
                }
                else {
                    m_UICollect.RemoveAt(i);
                }
            }
        }

        // typeof(T) + "" yields the type's full name, which Open receives.
        T ui = BaseUI.Open(typeof(T) + "") as T;

        if (ui != null) {
            m_UICollect.Add(ui);
            ui.add();
        }

        return ui;
    }

    // Lists a screen opened outside Add (BaseUI.add calls this); a listed screen is kept once.
    public void Register(BaseUI ui) {
        if (!m_UICollect.Contains(ui)) m_UICollect.Add(ui);
    }

    public void Close<T>(bool force = true) where T : BaseUI {
        T ui = Get<T>();

        if (ui != null) {
            Close(ui, force);
        }
    }

    public void ClearAll() {
        // Walks backward because a forced Close removes each entry from the list.
        for (int i = m_UICollect.Count - 1; i > -1; i--) {
            Close(m_UICollect[i]);
        }
    }

    void Close(BaseUI ui, bool force = true) {
        ui.remove();


        if (force) {
            m_UICollect.Remove(ui);
            ui.Close();
        }
        else {
            // The screen stays listed, so a later Add shows this same instance again.
            ui.Hide();
        }
    }
}
