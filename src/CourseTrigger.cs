using UnityEngine;

class CourseTrigger : MonoBehaviour
{
    public  GameManager m_objGameManager;
    
    private string m_strOldName = string.Empty;

    void OnTriggerEnter( Collider col )
    {
        // Gameplay marker colliders are skipped so only course section colliders switch sections
        // on.
        if( col.name.Contains( "BobSolo" ) ||           // 카본보드 충돌체
            col.name.Contains( "Check" )   ||           // 랩타임 구간
            col.name.Contains( "Zone" )    ||           // 스피드 구간
            col.name.Contains( "Front" )   ||           // Jump 체크위치 : 앞
            col.name.Contains( "Rear" )    ||           // Jump 체크위치 : 뒤
            col.name.Contains( "StarGain" )||           // 별 획득 구간
            col.name.Contains( "Skate" )   ||           // 스케이트 구간
            col.name.Contains( "Continue" )||           // 코스 연장 구간
            col.name.Contains( "StarGain" )||           // 별 획득 구간
            col.name.Contains( "Ice" )     ||           // 얼음판 구간 
            col.name.Contains( "Replay" )  ||           // 리플레이 구간
            col.name.Contains( "GameTip" ) ||           // 게임팁 구간
            col.name.Contains( "Coin" )                 // 코인 구간
            )
        {
            return;
        }

        // Staying inside or re-entering the same section does not call SetCourseActive again.
        if( m_strOldName != col.name )
        {
            m_objGameManager.SetCourseActive( col.name );
        }

        m_strOldName = col.name;
    }
}
