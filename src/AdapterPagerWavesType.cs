/*
 * Supplies a ViewPager with one card per string in the given array. InstantiateItem inflates a
 * card, puts the string in it, adds it to the container and returns the view itself as the page
 * key. That is why IsViewFromObject compares by reference and DestroyItem can cast the key back to
 * a View to remove it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Content.Res;
using Android.Support.Design.Widget;
using Com.XW.Repo;

namespace Advance_Frequency_Generator
{
    class AdapterPagerWavesType: PagerAdapter
    {
        string[] data;
        LayoutInflater layoutinfalter;
        Activity context;

        public AdapterPagerWavesType(Activity context, string[] data)
        {
            this.data = data;
            this.context = context;
        }


        /// <summary>
        /// The page count follows the array length, so a null array throws here.
        /// </summary>
        public override int Count {
            get
            {
                return data.Length;
            }
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The inflater is fetched from the application context on every call. Inflating with
            // attachToRoot false makes the AddView below the one place where the page joins the
            // container.
            layoutinfalter = (LayoutInflater)context.ApplicationContext.GetSystemService(Context.LayoutInflaterService);
            var view = layoutinfalter.Inflate(Resource.Layout.item_pager_card_type, container, false);
            TextView content = view.FindViewById<TextView>(Resource.Id.text_content);
            content.Text = data[position];
            content.Click += (e,s)=> 
            {
            };
            container.AddView(view);
            return view;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == objectValue;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            container.RemoveView((View)objectValue);
        }
    }


}
