using System.Collections.Generic;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster
{
    public partial class SecTabControl<T> : UserControl where T : TabPage
    {
        private TabControl tabControl1;

        public void AddTab(T page)
        {
            bool old = tabControl1.Visible;
            tabControl1.Visible = false;
            tabControl1.TabPages.Add(page);
            tabControl1.Visible = old;
        }

        public T SelectedTab
        {
            get
            {
                return (T)tabControl1.SelectedTab;
            }
            set
            {
                tabControl1.SelectedTab = value;
            }
        }

        public void DisposeTab(T page)
        {
            bool old = tabControl1.Visible;
            tabControl1.Visible = false;
            int_DisposeTab(page);
            tabControl1.Visible = old;
        }

        private void int_DisposeTab(T page)
        {
            foreach (Control c in page.Controls)
            {
                c.Dispose();
            }
            tabControl1.TabPages.Remove(page);
            page.Dispose();
        }

        public void DisposeSelectedTab()
        {
            DisposeTab(SelectedTab);
        }

        public void DisposeAllTabs()
        {
            bool old = tabControl1.Visible;
            tabControl1.Visible = false;
            foreach (T tabPage in AllTabs)
            {
                int_DisposeTab(tabPage);
            }
            tabControl1.Visible = old;
        }

        public LinkedList<T> AllTabs
        {
            get
            {
                LinkedList<T> all = new LinkedList<T>();
                foreach (TabPage page in tabControl1.TabPages)
                {
                    all.AddLast((T)page);
                }
                return all;
            }
        }

        public SecTabControl()
        {
            InitializeComponent();
        }

        public event TabControlCancelEventHandler Deselecting
        {
            add
            {
                this.tabControl1.Deselecting += value;
            }
            remove
            {
                this.tabControl1.Deselecting -= value;
            }
            
        }
    }
}
