/*
 * Groups inspector references for a staff list, with one array per kind of widget: slot objects,
 * name, salary and role labels, dropdowns and fire buttons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    [System.Serializable]
    public class UiStaffData
    {
        public GameObject[] StaffObj;
        public TextMeshProUGUI[] StaffName;
        public TextMeshProUGUI[] StaffSalary;
        public TextMeshProUGUI[] StaffRole;
        public TMP_Dropdown[] StaffDropdown;
        public Button[] StaffFireButton;
    }
}
