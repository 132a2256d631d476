/*
 * Shows a read-only comparison of one car between two history records: its Name and SPZ, both
 * sample times, the distance covered, fuel consumption per 100 distance units and the elapsed
 * time. The constructor only stores its arguments; all database reads and calculations run in the
 * Load handler.
 */
using System;
using System.Data;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
	public partial class FCompareSelected : Form
	{
        private DB_CP           m_DBCP;
        private Localizer       m_L;
        private CommonObjects.CarStatus       m_Car;
        private int             m_IdHistory;
        private int             m_IdHistory2;

		public FCompareSelected( DB_CP DBCP, Localizer L, CommonObjects.CarStatus Car, int IdHistory, int IdHistory2 )
		{
			InitializeComponent();

            m_DBCP = DBCP;
            m_L = L;
            m_Car = Car;
            m_IdHistory = IdHistory;
            m_IdHistory2 = IdHistory2;
        }

        private void FCompareSelected_Load(object sender, EventArgs e)
        {
            Text = m_L.GetString( 14069, Text );
            L_Car.Text = m_L.GetString( 10302, L_Car.Text );
            L_Date.Text = m_L.GetString( 34304, L_Date.Text );
            L_Consumption.Text = m_L.GetString( 34400, L_Consumption.Text );
            L_Distance.Text = m_L.GetString( 14070, L_Distance.Text );
            L_Duration.Text = m_L.GetString( 14071, L_Duration.Text );
            B_Close.Text = m_L.GetString( 10008, B_Close.Text );

            // The smaller history id is loaded as the start state and the larger as the end state,
            // both for the same car, so callers may pass the two ids in either order.
            CommonObjects.CarStatus		StatusFrom = new CommonObjects.CarStatus( m_DBCP, m_Car.CarID, Math.Min( m_IdHistory, m_IdHistory2 ) );
            CommonObjects.CarStatus		StatusTo = new CommonObjects.CarStatus( m_DBCP, m_Car.CarID, Math.Max( m_IdHistory, m_IdHistory2 ) );

            T_Car.Text = string.Format( "{0} ({1})", m_Car.Name, m_Car.SPZ );
            T_DateFrom.Text = StatusFrom.SampleTime.ToString( "dd.MM.yyyy HH:mm:ss" );
            T_DateTo.Text = StatusTo.SampleTime.ToString( "dd.MM.yyyy HH:mm:ss" );

            // The consumption difference is scaled to 100 distance units and rounded to a whole
            // number: 12 consumed over 200 gives 12 * 100 / 200 = 6.
            T_Consumption.Text = ( ( StatusTo.Consumption - StatusFrom.Consumption ) * 100d / ( StatusTo.Distance - StatusFrom.Distance ) ).ToString( "0" );
            T_Distance.Text = ( StatusTo.Distance - StatusFrom.Distance ).ToString( "0" );
            T_Duration.Text = CommonMethods.TimeSpanToString( StatusTo.SampleTime - StatusFrom.SampleTime );
        }
    }
}
