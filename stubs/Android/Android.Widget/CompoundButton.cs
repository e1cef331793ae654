// Stand-in for Mono.Android's Android.Widget.CompoundButton: a button with a checked state; a tap toggles it.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener checkedChangeListener;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    checkedChangeListener?.OnCheckedChanged(this, value);
                }
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            checkedChangeListener = listener;
        }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }
}
