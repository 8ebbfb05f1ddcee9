/*
 * Shows the current organizer's shapes as a paged grid of four columns by three rows, with the
 * pages laid side by side under shapesRoot. A drag moves the grid with the pointer and, if it goes
 * past one world unit, turns the page on release; the scroll wheel turns pages too. SetPage moves
 * the page center and shifts the drag offset so the grid does not jump, and Update then eases the
 * offset back to zero. Every move refreshes which frames are visible.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class InlayShapeList : MonoBehaviour {

    private const int FRAMES_PER_PAGE = 12;
    private const int COLUMN_PER_PAGE = 4;
    private const int ROW_PER_PAGE = 3;
    public const float OFFSET_MRG = 1;

    private const float REPOSITION_SPEED = 120.0f;

    public bool active; 

    private Vector3 startPos;
    private Vector3 currentPos;
    private Vector3 centerPos;
    private Vector3 offsetPos;
    private Vector3 pressedOffset;

    private Vector3 frameDimension = Vector3.one;

    private bool pressed;
    private bool reposition;

    private int page;
    private int maxPage; 

    private float xExtend;
    
    public SlidePanel bottomPanel;

    public GameObject shapesRoot;
    public tk2dTextMesh pageMesh; 
    public tk2dBaseSprite[] dots;

    private List<InlayShapeFrame> shapeFrameList = new List<InlayShapeFrame>();

    private ShapesOrganizer shapesOrganizer;

    // Update is called once per frame
    void Update () {
        // Switching off waits until the bottom panel has stopped sliding after HidePanel or
        // ButtonBack.
        if ( !active && !bottomPanel.slide) {
            gameObject.SetActive(false);
        }

        if( active ){
            if( Input.GetMouseButtonDown(0) ){
                startPos = LostShapes.GetInstance().gameCamera.ScreenToViewportPoint(Input.mousePosition);
                pressedOffset = offsetPos;
                reposition = false;
                pressed = true;
            } else if( pressed && Input.GetMouseButton(0) ){
                currentPos = LostShapes.GetInstance().gameCamera.ScreenToViewportPoint(Input.mousePosition);
                // The offset follows only the horizontal world-space distance from the press
                // point, added to the offset held when the press began.
                offsetPos = pressedOffset + new Vector3( (LostShapes.GetInstance().gameCamera.ViewportToWorldPoint(currentPos) - LostShapes.GetInstance().gameCamera.ViewportToWorldPoint(startPos)).x ,0,0);
                reposition = false;
                UpdateRootPosition();
            } else if( pressed && Input.GetMouseButtonUp(0) ){
                currentPos = LostShapes.GetInstance().gameCamera.ScreenToViewportPoint(Input.mousePosition);
                offsetPos = pressedOffset + new Vector3( (LostShapes.GetInstance().gameCamera.ViewportToWorldPoint(currentPos) - LostShapes.GetInstance().gameCamera.ViewportToWorldPoint(startPos)).x ,0,0);
                
                //newPage
                if( offsetPos.x - pressedOffset.x > OFFSET_MRG ){
                    SetPage(page - 1 , false );
                } else if( offsetPos.x - pressedOffset.x < -OFFSET_MRG ){
                    SetPage(page + 1 , false );
                }
                
                UpdateRootPosition();
                pressed = false;
                reposition = true;
            } else {

                float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
                if( scrollWheel != 0){
                    // Scrolling down, which gives a negative axis value, goes to the next page.
                    SetPage(page + (scrollWheel < 0? 1 : -1) , false );
                    UpdateRootPosition();
                    reposition = true;
                }


                // Eases the offset toward zero at 120 units per second, clamping it so it never
                // overshoots.
                if ( reposition ){
                    if( offsetPos.x > 0 ){
                        offsetPos.x -= Time.deltaTime * REPOSITION_SPEED;
                        if ( offsetPos.x < 0){
                            offsetPos.x = 0;
                            reposition = false;
                        }
                    } else if ( offsetPos.x < 0 ){
                        offsetPos.x += Time.deltaTime * REPOSITION_SPEED;
                        if ( offsetPos.x > 0){
                            offsetPos.x = 0;
                            reposition = false;
                        }
                    }

                    UpdateRootPosition();
                }
            }
        }
    }


    public void InitShapeList( ){
        // Rebuilds only when the current organizer has changed; otherwise the existing frames and
        // page are kept.
        if( shapesOrganizer != ShapesOrganizer.currentOrganizer ){
            shapesOrganizer = ShapesOrganizer.currentOrganizer;
            
            string lastActive = LostShapesData.GetLastActive();
            int activePage = 0;
            
            page = 0;
            // The page count is rounded up and stored as the last index. 25 shapes give 25/12 - 1
            // = 1, plus 1 for the remainder, so pages 0 to 2; 24 shapes give pages 0 and 1.
            maxPage = shapesOrganizer.GetShapeList().Length / FRAMES_PER_PAGE - 1;
            if( shapesOrganizer.GetShapeList().Length % FRAMES_PER_PAGE != 0 )
                maxPage ++;

            // One frame takes a quarter of the screen width and a third of the native height minus
            // 3.5 units.
            frameDimension.x = LostShapes.GetInstance().tk2dGameCamera.ScreenExtents.width / COLUMN_PER_PAGE;
            frameDimension.y = (LostShapes.GetInstance().tk2dGameCamera.NativeScreenExtents.height - 3.5f) / ROW_PER_PAGE;

            // Half the screen width plus a margin of 5, passed to each frame to decide whether it
            // is visible.
            xExtend = 0.5f * LostShapes.GetInstance().tk2dGameCamera.ScreenExtents.width + 5;
            for( int i = 0 ; i < shapeFrameList.Count ; i++){
                shapeFrameList[i].gameObject.SetActive(false);
                shapeFrameList[i].gameObject.transform.parent = null;
                Destroy(shapeFrameList[i].gameObject) ;
            }
            shapeFrameList.Clear();

            for( int i = 0 ; i < shapesOrganizer.GetShapeList().Length ; i++){
                int currentPage = i / FRAMES_PER_PAGE;
                // Pages sit side by side, so a frame's column is its column within the page plus
                // four per page. Shape 13 is on page 1, at column 1 + 4 = 5 and row (13 % 12) / 4
                // = 0.
                int localI = ( i % COLUMN_PER_PAGE ) + COLUMN_PER_PAGE * currentPage ;
                int localJ = (i % FRAMES_PER_PAGE)/COLUMN_PER_PAGE;

                InlayShapeFrame frame = Instantiate( ((GameObject)Resources.Load("Prefabs/ListPattern")).GetComponent<InlayShapeFrame>() ) ;
                frame.transform.parent = shapesRoot.transform;
                frame.transform.localPosition = new Vector3( 0.5f * frameDimension.x + localI * frameDimension.x , - 0.5f * frameDimension.y - localJ * frameDimension.y , 0);

                // The list opens on the page that holds the last active shape, or on page 0 if no
                // shape matches.
                if( shapesOrganizer.GetShapeList()[i].Equals(lastActive) ){
                    activePage = currentPage;
                }
                

                frame.InitFrameData( ShapesOrganizer.shapeDescriptors[shapesOrganizer.GetShapeList()[i]],i);
                shapeFrameList.Add(frame);
            }

            
            SetPage(activePage,true);
        }
    }

    public void UpdateShapeList(){
        foreach( InlayShapeFrame frame in shapeFrameList ){
            frame.UpdateFrameData();
        }
    }

    public void ShowPanel(){
        if(! active ) {

            LostShapes.GetInstance().PlayMenuMusic();

            gameObject.SetActive(true);
            bottomPanel.Slide(LostShapes.SLIDE_DIST * Vector3.up , true );
            pressed = false;
            active = true;
            UpdateShapeList();
            shapesRoot.gameObject.SetActive(true);

            offsetPos = Vector3.zero;

        }
    }

    public void ButtonBack(){
        if( active ) {
            LostShapes.GetInstance().inlayStagePanel.ShowPanel();

            bottomPanel.Slide(LostShapes.SLIDE_DIST * Vector3.down , false );
            shapesRoot.SetActive(false);
            active = false;

        }
    }

    public void HidePanel(){
        if( active ) {
            bottomPanel.Slide(LostShapes.SLIDE_DIST * Vector3.down , false );
            shapesRoot.SetActive(false);
            active = false;
        }
    }


    /// <summary>
    /// Clamps to the valid pages. At either end the page does not change, and only the drag offset
    /// is left to ease back.
    /// </summary>
    private void SetPage( int pageToSet , bool fast ){
        if( pageToSet > maxPage )
            pageToSet = maxPage;
        if( pageToSet < 0 )
            pageToSet = 0;

        if( fast ){
            offsetPos = Vector3.zero;
        } else {
            // Shifts the offset by one page width, opposite to the center's move, so the grid
            // stays where it was on screen. Dragging 2 units right from page 1 to page 0 leaves an
            // offset of 2 - 4 frame widths, while centerPos grows by the same 4 frame widths.
            if( pageToSet < page ){
                offsetPos.x -= COLUMN_PER_PAGE * frameDimension.x;
            } else if ( pageToSet > page ){
                offsetPos.x += COLUMN_PER_PAGE * frameDimension.x;
            }
        }

        page = pageToSet;
        
        // Page p is centered by placing the root at -(p + 0.5) page widths. Vertically, the grid
        // sits 1.2 units above half its height.
        centerPos = new Vector3( -0.5f * ( COLUMN_PER_PAGE * frameDimension.x) - page  * COLUMN_PER_PAGE * frameDimension.x , 0.5f * ( frameDimension.y  * ROW_PER_PAGE) + 1.2f, 0 );
        
        pageMesh.text = (page + 1).ToString();
        // Needs at least one dot per page, indexed by page.
        pageMesh.transform.localPosition = dots[page].transform.localPosition + 0.2f * Vector3.up; 
        for( int i = 0 ; i < dots.Length ; i++ ){
            dots[i].color = i == page ? Color.white : Color.black;
        }

        UpdateRootPosition(); 
    }

    private void UpdateRootPosition(){
        Vector3 translate = offsetPos;
        // Dragging past the first or last page moves the grid only half as far.
        if( page == 0 && offsetPos.x > 0 ){
            translate = 0.5f * offsetPos;
        } else if ( page == maxPage && offsetPos.x < 0  ){
            translate = 0.5f * offsetPos;
        }

        shapesRoot.transform.localPosition = centerPos + translate;
        UpdateFrameVisibility();
    }

    public void UpdateFrameVisibility(){
        foreach( InlayShapeFrame frame in shapeFrameList ){
            frame.UpdateVisibility(xExtend);
        }
    }
}
